/*
 * Tests the helper libraries on their own, without controllers. Covered are the binders that turn
 * posted text into typed properties, the registers that map property types to binders and HTML
 * input types, form HTML generation, string humanizing, the control-break loop, JavaScript
 * escaping, encryption, link rewriting and folder copying. Tests that touch the disk use temp
 * files or GUID-named folders and delete them at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using BulletOnRails4NET;
using BulletOnRails4NET.Models;
using BulletOnRailsNET.Models.FormBuilder;
using ElvoDor.Models.Helpers;
using ElvoDor.Models.View;
using HtmlAgilityPack;
using SystemsAdmin;
using Xunit;

namespace ElvoDor.Tests
{
    [Collection("App")]
    public class LibraryTests
    {
        /// <summary>
        /// One property of each type the tests need, so Bind can reach the registered binder for
        /// each type by reflection.
        /// </summary>
        public class Sample
        {
            public decimal Price { get; set; }
            public double Ratio { get; set; }
            public DateTime Day { get; set; }
            public int? Level { get; set; }
            public int Count { get; set; }
            public string Note { get; set; }
        }

        /// <summary>
        /// Finds the property by name, asks the register for the binder matching its exact type,
        /// and lets that binder convert the value into sample. An empty violation list means the
        /// property was set.
        /// </summary>
        static List<RuleViolation> Bind(Sample sample, string property, object value)
        {
            var prop = typeof(Sample).GetProperty(property);
            return BulletOnRails4NET.Models.PropertyBinderRegister.GetInstance().GetPropertyBinder(prop.PropertyType)
                .Convert(sample, prop, new System.Data.Linq.Mapping.ColumnAttribute(), value, true);
        }

        [Fact]
        public void PropertyBindersParseNumbersAndDatesAndNameTheFieldOfBadText()
        {
            // The starting values make it visible that a failed conversion leaves the property
            // unchanged: Ratio stays 1.5 and Count stays 3.
            var sample = new Sample { Ratio = 1.5, Level = 5, Count = 3 };
            Assert.Empty(Bind(sample, "Price", "12.25"));
            Assert.Equal(12.25m, sample.Price);
            Assert.Empty(Bind(sample, "Day", "2026-12-13"));
            Assert.Equal(new DateTime(2026, 12, 13), sample.Day);

            // "abc" cannot be read as a double, so one violation names Ratio and its message
            // quotes the rejected text.
            var violations = Bind(sample, "Ratio", "abc");
            Assert.Equal("Ratio", Assert.Single(violations).PropertyName);
            Assert.Contains("abc", violations[0].ErrorMessage);
            Assert.Equal(1.5, sample.Ratio);
            Assert.Equal("Count", Assert.Single(Bind(sample, "Count", "many")).PropertyName);
            Assert.Equal(3, sample.Count);
        }

        [Fact]
        public void BlankClearsNullablePropertiesAndTextIntoThemIsChecked()
        {
            var sample = new Sample { Level = 5, Note = "x" };
            // Whitespace alone into an int? clears it to null without a violation, while text that
            // is not a number is still refused.
            Assert.Empty(Bind(sample, "Level", " "));
            Assert.Null(sample.Level);
            Assert.Empty(Bind(sample, "Level", "7"));
            Assert.Equal(7, sample.Level);
            Assert.Equal("Level", Assert.Single(Bind(sample, "Level", "seven")).PropertyName);
            // An empty string into a string property stores null rather than "".
            Assert.Empty(Bind(sample, "Note", ""));
            Assert.Null(sample.Note);
        }

        [Fact]
        public void RegistersHandOutBindersAndInputTypesByPropertyType()
        {
            var binders = BulletOnRails4NET.Models.PropertyBinderRegister.GetInstance();
            // Binders are chosen by exact property type: int? gets NullablePropertyBinder<int>,
            // and string falls back to BasePropertyBinder.
            Assert.IsType<DateTimePropertyBinder>(binders.GetPropertyBinder(typeof(DateTime)));
            Assert.IsType<DecimalPropertyBinder>(binders.GetPropertyBinder(typeof(decimal)));
            Assert.IsType<DoublePropertyBinder>(binders.GetPropertyBinder(typeof(double)));
            Assert.IsType<NullablePropertyBinder<int>>(binders.GetPropertyBinder(typeof(int?)));
            Assert.IsType<BasePropertyBinder>(binders.GetPropertyBinder(typeof(string)));

            // This is a second register with the same class name in the FormBuilder namespace. It
            // maps property types to HTML input type values; string maps to null.
            var inputs = BulletOnRailsNET.Models.FormBuilder.PropertyBinderRegister.GetInstance();
            Assert.Equal("number", inputs.GetHTMLInputType(typeof(int?)));
            Assert.Equal("checkbox", inputs.GetHTMLInputType(typeof(bool)));
            Assert.Equal("date", inputs.GetHTMLInputType(typeof(DateTime)));
            Assert.Null(inputs.GetHTMLInputType(typeof(string)));
        }

        [Fact]
        public void BuildFormFollowsThePageViewAnnotations()
        {
            // PageView's annotations drive the markup: Description becomes a textarea with
            // maxlength 255, Title gets maxlength 150 and required, and ID is disabled.
            var page = new PageView { ID = 4, Title = "Home", InMenu = true, Description = "About us" };
            string form = FormBuilderHelper.BuildForm(page, typeof(PageView).GetProperties());

            Assert.Matches("<textarea [^>]*name=\"Description\"[^>]*maxlength=\"255\"[^>]*>About us</textarea>", form);
            Assert.Contains("name=\"Title\" id=\"Title\" maxlength=\"150\" required=\"required\"", form);
            Assert.Contains("name=\"ID\" id=\"ID\" disabled=\"disabled\"", form);
            // The checkbox posts "true" only when checked. The hidden "false" field checked next
            // means an unchecked box still sends a value.
            Assert.Contains("<input type=\"checkbox\" value=\"true\" name=\"InMenu\" id=\"InMenu\" checked=\"checked\"", form);
            Assert.Contains("<input type=\"hidden\" value=\"false\" name=\"InMenu\" />", form);
            // Labels come from the humanized property names.
            Assert.Contains(">Parent Page ID</label>", form);
        }

        [Fact]
        public void HumanizeStringSplitsPropertyNames()
        {
            // A split comes before each capital that starts a new word, while a run of capitals
            // such as "ID" stays together.
            Assert.Equal("Parent Page ID", StringUtils.HumanizeString("ParentPageID"));
            Assert.Equal("In Menu", StringUtils.HumanizeString("InMenu"));
            Assert.Equal("ID", StringUtils.HumanizeString("ID"));
        }

        public class Row
        {
            public string Group { get; set; }
            public int Value { get; set; }
        }

        [Fact]
        public void ControlBreakLoopRunsBeginDetailsAndEndPerGroup()
        {
            // The rows are already grouped. The first row's Group is null, so it forms a group of
            // its own.
            var rows = new[] { new Row { Group = null, Value = 0 }, new Row { Group = "A", Value = 1 }, new Row { Group = "A", Value = 2 }, new Row { Group = "B", Value = 3 } };
            var events = new List<string>();
            // The loop breaks on the property named "Group" and passes the events list as state to
            // every callback.
            var loop = new ControlBreakLoop<Row, List<string>, string>(rows, events, "Group");
            loop.OnBeginControlBreak = (row, log) => log.Add("begin " + row.Group);
            loop.OnDetail = (row, log) => log.Add("detail " + row.Value);
            loop.OnEndControlBreak = (row, log) => log.Add("end " + row.Group + row.Value);
            loop.DoLoop();

            // Each group traces begin, its details, then end. End receives the group's last row,
            // which is why the events read "end A2" and "end B3".
            Assert.Equal(new[] { "begin ", "detail 0", "end 0", "begin A", "detail 1", "detail 2", "end A2", "begin B", "detail 3", "end B3" }, events);
        }

        [Fact]
        public void TextInScriptStringsKeepsItsBackslashesAndCannotCloseTheScript()
        {
            // The typed text holds a backslash and an upper-case closing script tag.
            string typed = @"C:\new</SCRIPT>";
            // Backslashes are doubled and "</" becomes "<\/", so the text stays inside a
            // JavaScript string and does not end the script element.
            Assert.Contains(@"Note : ""C:\\new<\/SCRIPT>""", FormBuilderHelper.ToJSObject(new Sample { Note = typed }, typeof(Sample).GetProperties()));
            var content = new ElvoDor.Models.physical.Content { ElementMatchCriteria = "main", Html = typed, Title = "Files" };
            Assert.Contains(@"""Html"":""C:\\new<\/SCRIPT>""", ContentRendererHelper.AddContentEditsToPage(1, new[] { content }));
            // EscapeJS doubles backslashes and escapes single quotes; both controllers must give
            // the same result.
            Assert.Equal(@"C:\\new\'", ElvoDor.Controllers.PagesController.EscapeJS(@"C:\new'"));
            Assert.Equal(@"C:\\new\'", ElvoDor.Controllers.GenePublicController.EscapeJS(@"C:\new'"));
        }

        [Fact]
        public void EncrypterRoundTripsOnlyWithTheSamePassphrase()
        {
            string secret = Encrypter.EncryptString("pages and menus", "door");
            Assert.NotEqual("pages and menus", secret);
            Assert.Equal("pages and menus", Encrypter.DecryptString(secret, "door"));
            // With the wrong passphrase, decryption may either return other text or throw
            // CryptographicException; the test accepts both.
            try
            {
                Assert.NotEqual("pages and menus", Encrypter.DecryptString(secret, "window"));
            }
            catch (CryptographicException)
            {
            }
        }

        [Fact]
        public void UrlHelperPointsRelativeLinksBackToTheWebsiteRoot()
        {
            // ConvertLinks reads the template from a path, so the HTML goes into a temp file.
            string template = Path.GetTempFileName();
            File.WriteAllText(template, "<html><head><link href=\"style.css\" rel=\"stylesheet\"></head><body>"
                + "<a href=\"about.htm\">About</a><a href=\"http://example.org/\">Out</a><a href=\"#top\">Top</a><img src=\"logo.png\"></body></html>");

            // For a page in "news/archive/", which is two levels deep, relative links get "../../"
            // in front. Absolute links and "#" fragments stay as they are.
            HtmlDocument doc = UrlHelper.ConvertLinks("news/archive/", template);
            var links = doc.DocumentNode.SelectNodes("//a").Select(a => a.GetAttributeValue("href", "")).ToList();
            Assert.Equal(new[] { "../../about.htm", "http://example.org/", "#top" }, links);

            string head = UrlHelper.AddLinkToBase("news/archive/", doc.DocumentNode.SelectSingleNode("//head").InnerHtml);
            Assert.Contains("href=\"../../style.css\"", head);
            string body = UrlHelper.AddLinkToBase("news/archive/", doc.DocumentNode.SelectSingleNode("//body").InnerHtml);
            Assert.Contains("src=\"../../logo.png\"", body);
            Assert.Contains("href=\"../../about.htm\"", body);
            // A leading "~/" becomes "/", the site root.
            Assert.Equal("<script src=\"/Scripts/edit.js\"></script>", UrlHelper.AddPathToRoot("<script src=\"~/Scripts/edit.js\"></script>"));
            File.Delete(template);
        }

        [Fact]
        public void CopyToCopiesAFolderTree()
        {
            string source = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string destination = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(source, "images", "small"));
            File.WriteAllText(Path.Combine(source, "index.htm"), "new");
            File.WriteAllText(Path.Combine(source, "images", "small", "logo.png"), "png");
            // The destination already holds a stale index.htm, to show that passing true
            // overwrites it.
            Directory.CreateDirectory(destination);
            File.WriteAllText(Path.Combine(destination, "index.htm"), "old");

            // CopyTo must recreate nested subfolders such as images/small in the destination.
            new DirectoryInfo(source).CopyTo(destination, true);

            Assert.Equal("new", File.ReadAllText(Path.Combine(destination, "index.htm")));
            Assert.Equal("png", File.ReadAllText(Path.Combine(destination, "images", "small", "logo.png")));
            Directory.Delete(source, true);
            Directory.Delete(destination, true);
        }
    }
}
