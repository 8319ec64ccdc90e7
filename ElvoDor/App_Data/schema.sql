-- The CMS database on MariaDB: the tables of the LINQ to SQL mapping (CMSDataClasses1.cs) and the
-- procedures that the program calls. SQL Server's schemas dbo and dorlerix_simplecms_app are
-- databases here; bit columns are BOOLEAN. Procedure parameters keep the C# methods' order.
CREATE DATABASE IF NOT EXISTS dbo CHARACTER SET utf8mb4;
CREATE DATABASE IF NOT EXISTS dorlerix_simplecms_app CHARACTER SET utf8mb4;

CREATE TABLE dbo.Websites (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    TemplateFolder VARCHAR(150) NULL,
    TemplateMainFile VARCHAR(150) NULL,
    ProductionFilePath VARCHAR(255) NULL
);

CREATE TABLE dbo.Pages (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Title VARCHAR(150) NOT NULL,
    Position INT NOT NULL,
    ParentPageID INT NULL,
    Url VARCHAR(150) NULL,
    Folder VARCHAR(150) NULL,
    WebsiteID INT NULL,
    InMenu BOOLEAN NOT NULL,
    Description VARCHAR(255) NULL,
    Keywords VARCHAR(255) NULL,
    CustomHeadContent LONGTEXT NULL,
    FullUrl VARCHAR(255) NULL,
    FOREIGN KEY (ParentPageID) REFERENCES dbo.Pages (ID),
    FOREIGN KEY (WebsiteID) REFERENCES dbo.Websites (ID)
);

CREATE TABLE dbo.Content (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Title VARCHAR(150) NOT NULL,
    Html LONGTEXT NOT NULL,
    ElementMatchCriteria VARCHAR(150) NOT NULL,
    PageID INT NOT NULL,
    AttributeToMatch CHAR(40) NULL,
    FOREIGN KEY (PageID) REFERENCES dbo.Pages (ID)
);

CREATE TABLE dbo.Menus (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    StartLevel INT NULL,
    EndLevel INT NULL,
    ElementMatchCriteria VARCHAR(150) NOT NULL,
    WebsiteID INT NOT NULL,
    AttributeToMatch CHAR(40) NULL,
    FOREIGN KEY (WebsiteID) REFERENCES dbo.Websites (ID)
);

CREATE TABLE dbo.Usrs (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Username VARCHAR(50) NOT NULL UNIQUE,
    WebsiteID INT NOT NULL,
    FOREIGN KEY (WebsiteID) REFERENCES dbo.Websites (ID)
);

DELIMITER //

CREATE PROCEDURE dbo.PageInsert(IN p_title VARCHAR(150), IN p_position INT, IN p_parent_page_id INT, IN p_url VARCHAR(150), IN p_folder VARCHAR(150), IN p_website_id INT, IN p_in_menu BOOLEAN, IN p_description VARCHAR(255), IN p_keywords VARCHAR(255), IN p_custom_head_content LONGTEXT, IN p_username VARCHAR(50))
BEGIN
    INSERT INTO dbo.Pages (Title, Position, ParentPageID, Url, Folder, WebsiteID, InMenu, Description, Keywords, CustomHeadContent)
    VALUES (p_title, p_position, p_parent_page_id, p_url, p_folder, p_website_id, p_in_menu, p_description, p_keywords, p_custom_head_content);
END //

CREATE PROCEDURE dbo.PageUpdate(IN p_id INT, IN p_title VARCHAR(150), IN p_position INT, IN p_parent_page_id INT, IN p_url VARCHAR(150), IN p_folder VARCHAR(150), IN p_website_id INT, IN p_in_menu BOOLEAN, IN p_description VARCHAR(255), IN p_keywords VARCHAR(255), IN p_custom_head_content LONGTEXT, IN p_username VARCHAR(50))
BEGIN
    UPDATE dbo.Pages
    SET Title = p_title, Position = p_position, ParentPageID = p_parent_page_id, Url = p_url, Folder = p_folder, WebsiteID = p_website_id,
        InMenu = p_in_menu, Description = p_description, Keywords = p_keywords, CustomHeadContent = p_custom_head_content
    WHERE ID = p_id;
END //

-- A page goes with its contents.
CREATE PROCEDURE dbo.PageDelete(IN p_id INT, IN p_username VARCHAR(50))
BEGIN
    DELETE FROM dbo.Content WHERE PageID = p_id;
    DELETE FROM dbo.Pages WHERE ID = p_id;
END //

-- A website's pages, only for a user of that website.
CREATE PROCEDURE dorlerix_simplecms_app.GetPagesForWebsite(IN p_website_id INT, IN p_username VARCHAR(50))
BEGIN
    SELECT p.ID, p.Title, p.Position, p.ParentPageID, p.Url, p.Folder, p.WebsiteID, p.InMenu, p.Description, p.Keywords, p.CustomHeadContent, p.FullUrl
    FROM dbo.Pages p
    WHERE p.WebsiteID = p_website_id
      AND EXISTS (SELECT 1 FROM dbo.Usrs u WHERE u.Username = p_username AND u.WebsiteID = p_website_id)
    ORDER BY p.ParentPageID, p.Position;
END //

DELIMITER ;
