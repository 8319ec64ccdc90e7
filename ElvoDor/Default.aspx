<%@ Page Language="C#" AutoEventWireup="true" Inherits="ElvoDor._Default" %>
