using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using BulletOnRails4NET.Models;
using Suteki.Common.Repositories;

namespace BulletOnRails4NET.Controllers
{
	/// <summary>
	/// The generic CRUD controller: lists, creates, edits and deletes the rows of T in the shared
	/// CRUDForm view, binding the mapped columns from the form through the property binders.
	/// </summary>
	public class ScaffoldController<T> : Controller where T : CrudModel, new()
	{
		public ScaffoldController()
		{
		}

		public virtual ActionResult List()
		{
			return CreateCrudViewResult(new Repository<T>(), new T(), "");
		}

		[AcceptVerbs(HttpVerbs.Post)]
		public virtual ActionResult Create(FormCollection formValues)
		{
			Repository<T> repository = new Repository<T>();
			T model = new T();
			List<RuleViolation> violations = BindModel(model, formValues, "");
			if (violations.Count > 0)
				return CreateCrudViewResult(repository, model, RuleViolation.JoinMessages(violations));
			repository.InsertOnSubmit(model);
			return CreateCrudViewResult(repository, model, SaveChanges(repository, "Object Created", "Error Creating object: "));
		}

		/// <summary>
		/// Saves the row with this id and answers JSON: StatusMessage and RuleViolations.
		/// </summary>
		[AcceptVerbs(HttpVerbs.Post)]
		public virtual JsonResult Edit(int id, FormCollection formValues)
		{
			Repository<T> repository = new Repository<T>();
			T model = repository.GetById(id);
			List<RuleViolation> violations = new List<RuleViolation>();
			string message;
			if (model == null)
				message = "Error Updating object: Object not found with ID " + id;
			else
			{
				violations = BindModel(model, formValues, "");
				message = violations.Count > 0 ? RuleViolation.JoinMessages(violations) : SaveChanges(repository, "Object Saved", "Error Updating object: ");
			}
			return Json(new { StatusMessage = message, RuleViolations = violations });
		}

		/// <summary>
		/// Saves several rows posted together, each field named after its property and its row's id
		/// (Title_5): all of them, or none when any has a violation.
		/// </summary>
		[AcceptVerbs(HttpVerbs.Post)]
		public virtual ActionResult EditMultiple(FormCollection formValues)
		{
			Repository<T> repository = new Repository<T>();
			List<RuleViolation> violations = new List<RuleViolation>();
			IEnumerable<int> ids = formValues.AllKeys.Select(key => Regex.Match(key, "_([0-9]+)$")).Where(m => m.Success).Select(m => int.Parse(m.Groups[1].Value)).Distinct();
			foreach (int id in ids)
			{
				T model = repository.GetById(id);
				if (model == null)
					violations.Add(new RuleViolation("Object not found with ID " + id, "ID"));
				else
					violations.AddRange(BindModel(model, formValues, "_" + id));
			}
			string message = violations.Count > 0 ? RuleViolation.JoinMessages(violations) : SaveChanges(repository, "Objects Saved", "Error Updating objects: ");
			return CreateCrudViewResult(repository, new T(), message);
		}

		[AcceptVerbs(HttpVerbs.Post)]
		public virtual ActionResult Delete(int id, int DeleteID)
		{
			Repository<T> repository = new Repository<T>();
			T model = repository.GetById(DeleteID);
			if (model == null)
				return CreateCrudViewResult(repository, new T(), "Error Deleting object: Object not found with ID " + DeleteID);
			repository.DeleteOnSubmit(model);
			return CreateCrudViewResult(repository, new T(), SaveChanges(repository, "Object Deleted", "Error Deleting object: "));
		}

		string SaveChanges(Repository<T> repository, string message, string error_prefix)
		{
			try
			{
				repository.SubmitChanges();
				return message;
			}
			catch (Exception e)
			{
				return error_prefix + e.Message;
			}
		}

		/// <summary>
		/// Sets each mapped column that the form holds (under its name plus name_suffix) through its
		/// binder; the database-generated key is never taken from the form.
		/// </summary>
		protected List<RuleViolation> BindModel(T model, FormCollection formValues, string name_suffix)
		{
			List<RuleViolation> violations = new List<RuleViolation>();
			foreach (PropertyInfo prop in GetColumnProperties())
			{
				ColumnAttribute ca = (ColumnAttribute)Attribute.GetCustomAttribute(prop, typeof(ColumnAttribute));
				// A checked checkbox posts "true" ahead of its hidden "false": the first value counts.
				string[] values = formValues.GetValues(prop.Name + name_suffix);
				if (ca.IsDbGenerated || values == null)
					continue;
				violations.AddRange(PropertyBinderRegister.GetInstance().GetPropertyBinder(prop.PropertyType).Convert(model, prop, ca, values[0], true));
			}
			violations.AddRange(model.GetRuleViolations());
			return violations;
		}

		static IEnumerable<PropertyInfo> GetColumnProperties()
		{
			return typeof(T).GetProperties().Where(prop => prop.IsDefined(typeof(ColumnAttribute), true)).ToList();
		}

		ViewResult CreateCrudViewResult(Repository<T> repository, T current_model, string message)
		{
			var crud_form_view = new BulletOnRailsNET.Models.FormBuilder.CrudFormViewModel<T>();
			crud_form_view.List = repository.GetAll().ToList();
			crud_form_view.CurrentModel = current_model;
			crud_form_view.PropertiesToCrud = GetColumnProperties();
			MetadataTypeAttribute metadata_att = (MetadataTypeAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(MetadataTypeAttribute));
			crud_form_view.MetadataType = metadata_att == null ? null : metadata_att.MetadataClassType;
			// The view writes the message inside a script.
			crud_form_view.StatusMessage = HttpUtility.JavaScriptStringEncode(message);
			return View("CRUDForm", crud_form_view);
		}
	}
}
