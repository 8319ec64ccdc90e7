-- Sample data, loaded by start.sh into a new database: one website on the template
-- templates/sample/, its user (the account "editor" of Web.config), pages at the top and in a
-- folder, contents matched by id and by class, a top menu and a sub-menu. The production folder
-- is relative to the folder the web server runs in, the project's root (start.sh).
INSERT INTO dbo.Websites (ID, TemplateFolder, TemplateMainFile, ProductionFilePath) VALUES (1, 'sample', 'index.htm', '.data/production');

INSERT INTO dbo.Usrs (Username, WebsiteID) VALUES ('editor', 1);

INSERT INTO dbo.Pages (ID, Title, Position, ParentPageID, Url, Folder, WebsiteID, InMenu, Description, Keywords) VALUES
    (1, 'Home', 1, NULL, 'index.htm', NULL, 1, TRUE, 'The sample website', 'home'),
    (2, 'About us', 2, NULL, 'about.htm', 'about', 1, TRUE, 'Who we are', 'about'),
    (3, 'Our team', 1, 2, 'team.htm', NULL, 1, TRUE, 'The people', 'team'),
    (4, 'Contact', 3, NULL, 'contact.htm', NULL, 1, TRUE, 'Where to find us', 'contact');

INSERT INTO dbo.Content (Title, Html, ElementMatchCriteria, PageID, AttributeToMatch) VALUES
    ('Welcome', '<h1>Welcome</h1><p>This is the home page of the sample website.</p>', 'main', 1, NULL),
    ('Opening hours', '<p>Open Monday to Friday, 9 to 5.</p>', 'aside', 1, 'class'),
    ('About us', '<h1>About us</h1><p>A small company that makes doors.</p>', 'main', 2, NULL),
    ('Our team', '<h1>Our team</h1><p>Four carpenters and a cat.</p>', 'main', 3, NULL),
    ('Contact', '<h1>Contact</h1><p>1 Door Street, Hinge Town.</p>', 'main', 4, NULL);

INSERT INTO dbo.Menus (StartLevel, EndLevel, ElementMatchCriteria, WebsiteID, AttributeToMatch) VALUES
    (NULL, 2, 'topmenu', 1, NULL),
    (1, 1, 'submenu', 1, 'class');
