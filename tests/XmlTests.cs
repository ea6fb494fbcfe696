/*
 * These tests check the XML reading in two layers. XMLParser turns text into nested hashtables,
 * which are addressed by paths of tag names and sibling indexes, with "@" for an attribute and
 * "_text" for an element's text. XMLLoad's tiered getters and setters walk the same tree through
 * name and index pairs. Doc is one shared sample holding a declaration, comments, repeated and
 * self-closing elements, both kinds of quote and escaped entities. Parse gives each test its own
 * tree, so the setters in one test can't affect another, while the first test reads the game's
 * uiInit resource instead.
 */
using System.Collections;
using Xunit;

namespace Tests {
	public class XmlTests {
		/// <summary>
		/// The tag inside the comment on the second line must not turn into an element.
		/// </summary>
		const string Doc = "<?xml version=\"1.0\"?>\n<!-- recipes <b>not</b> parsed -->\n<xml>\n\t<ui>\n"
			+ "\t\t<recipe name=\"first\"><step><task> add </task><ingredient><name>eggs</name></ingredient></step>"
			+ "<step><task>mix</task></step><step/></recipe>\n"
			+ "\t\t<!-- a comment between elements -->\n"
			+ "\t\t<recipe name='Salt &amp; &quot;Pepper&quot;' kind = \"it's\"><fullText>a &lt; b &gt; c &apos;d&apos; &amp;amp;</fullText></recipe>\n"
			+ "\t\t<cel name=\"a\"/><cel name=\"b\" />\n\t</ui>\n</xml>\n";

		static Hashtable Parse() {
			return new XMLParser().Parse(Doc);
		}

		[Fact]
		public void LoadsTheRecipesOfUiInit() {
			XMLLoad.LoadXMLHashtable("uiInit");

			Assert.True(XMLLoad.hashtableIsLoaded());
			Assert.True(XMLLoad.GetTier3IDCount("xml", 0, "ui", 0, "recipe") >= 2);
			int steps = XMLLoad.GetTier4IDCount("xml", 0, "ui", 0, "recipe", 1, "step");
			Assert.InRange(steps, 8, 12);
			for (int i = 0; i < steps; i++) {
				// Every step of the second recipe has a non-empty task.
				Assert.False(string.IsNullOrEmpty(XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", 1, "step", i, "task", 0) as string));
			}
			Assert.Equal("temperature_350", XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", 0, "step", 0, "task", 0));
			Assert.Equal("eggs", XMLLoad.GetTier6Value("xml", 0, "ui", 0, "recipe", 0, "step", 4, "ingredient", 0, "name", 0));
			Assert.Equal("neutral", XMLLoad.GetTier3Name(XMLLoad.ReadXMLIntoHashTable("uiInit"), "xml", 0, "char", 0, "action", 0));
		}

		[Fact]
		public void ParsesNestingRepeatedTagsSelfClosingElementsAndSkipsDeclarationAndComments() {
			XMLNode root = new XMLParser().Parse(Doc);

			// The declaration and the comments add no keys, so the root holds only the xml
			// element.
			Assert.Single(root.Keys);
			Assert.Single(root.GetNodeList("xml"));
			XMLNodeList recipes = root.GetNodeList("xml>0>ui>0>recipe");
			Assert.Equal(2, recipes.Count);
			Assert.Equal("first", ((XMLNode)recipes[0])["@name"]);
			// The self-closing step counts as the third step.
			Assert.Equal(3, root.GetNodeList("xml>0>ui>0>recipe>0>step").Count);
			// The text " add " is stored trimmed.
			Assert.Equal("add", root.GetValue("xml>0>ui>0>recipe>0>step>0>task>0>_text"));
			Assert.Equal("mix", root.GetValue("xml>0>ui>0>recipe>0>step>1>task>0>_text"));
			Assert.Equal("eggs", root.GetValue("xml>0>ui>0>recipe>0>step>0>ingredient>0>name>0>_text"));
			// The empty step has no task key, so indexing it gives null.
			Assert.Null(root.GetNode("xml>0>ui>0>recipe>0>step>2")["task"]);
			Assert.Equal("b", root.GetValue("xml>0>ui>0>cel>1>@name"));
		}

		[Fact]
		public void ReadsAttributesInBothQuotesAndDecodesEntities() {
			XMLNode root = new XMLParser().Parse(Doc);

			Assert.Equal("Salt & \"Pepper\"", root.GetValue("xml>0>ui>0>recipe>1>@name"));
			Assert.Equal("it's", root.GetValue("xml>0>ui>0>recipe>1>@kind"));
			// Entities are decoded only once, so "&amp;amp;" becomes "&amp;".
			Assert.Equal("a < b > c 'd' &amp;", root.GetValue("xml>0>ui>0>recipe>1>fullText>0>_text"));
			Assert.Equal("x > <y> &amp;", new XMLParser().Parse("<a><![CDATA[x > <y> &amp;]]></a>").GetValue("a>0>_text")); // CDATA is kept as it is
		}

		[Fact]
		public void RejectsMismatchedAndUnclosedElements() {
			XMLParser parser = new XMLParser();

			// Closing tags out of order and elements never closed both throw FormatException.
			Assert.Throws<System.FormatException>(() => parser.Parse("<xml><ui></xml></ui>"));
			Assert.Throws<System.FormatException>(() => parser.Parse("<xml><ui>"));
		}

		[Fact]
		public void GettersGiveTheirDefaultsForMissingNamesAndPaths() {
			Hashtable xml = Parse();

			// Lookup by name compares the decoded attribute value and returns its sibling index,
			// or −1 when no element has that name.
			Assert.Equal(1, XMLLoad.GetTier3ID(xml, "xml", 0, "ui", 0, "recipe", "Salt & \"Pepper\""));
			Assert.Equal(-1, XMLLoad.GetTier3ID(xml, "xml", 0, "ui", 0, "recipe", "missing"));
			Assert.Equal(-1, XMLLoad.GetTier4ID(xml, "xml", 0, "ui", 0, "recipe", 0, "step", "missing"));
			// The count is 1 for the step that has an ingredient and 0 for one that has none.
			Assert.Equal(1, XMLLoad.GetTier5IDCount(xml, "xml", 0, "ui", 0, "recipe", 0, "step", 0, "ingredient"));
			Assert.Equal(0, XMLLoad.GetTier5IDCount(xml, "xml", 0, "ui", 0, "recipe", 0, "step", 1, "ingredient"));
			// A path through a missing ingredient gives null and does not throw.
			Assert.Null(XMLLoad.GetTier6Value(xml, "xml", 0, "ui", 0, "recipe", 0, "step", 1, "ingredient", 0, "name", 0));
		}

		[Fact]
		public void SettersAreReadBack() {
			Hashtable xml = Parse();

			XMLLoad.SetTier5Value(xml, "xml", 0, "ui", 0, "recipe", 0, "step", 1, "task", 0, "stir");
			XMLLoad.SetTier6Value(xml, "xml", 0, "ui", 0, "recipe", 0, "step", 0, "ingredient", 0, "name", 0, "sugar");
			// Setting the name of step 2 lets GetTier4ID find it under the new name at index 2.
			XMLLoad.SetTier4Name(xml, "xml", 0, "ui", 0, "recipe", 0, "step", 2, "last");

			Assert.Equal("stir", XMLLoad.GetTier5Value(xml, "xml", 0, "ui", 0, "recipe", 0, "step", 1, "task", 0));
			Assert.Equal("sugar", XMLLoad.GetTier6Value(xml, "xml", 0, "ui", 0, "recipe", 0, "step", 0, "ingredient", 0, "name", 0));
			Assert.Equal(2, XMLLoad.GetTier4ID(xml, "xml", 0, "ui", 0, "recipe", 0, "step", "last"));
			// Values that no setter touched keep what was parsed.
			Assert.Equal("add", XMLLoad.GetTier5Value(xml, "xml", 0, "ui", 0, "recipe", 0, "step", 0, "task", 0));
		}
	}
}
