/*
 * Parses XML text in one pass, keeping a position index and a StringBuilder of the current
 * element's pending text. At each '<' it picks one case: processing instructions, comments and
 * other "<!" declarations are skipped, CDATA is appended to the text, an end tag closes the
 * current element, and anything else is a start tag handed to ReadElement. Three parallel stacks
 * hold the parent node, the parent's text buffer and the open tag name; each unclosed start tag
 * pushes all three and its end tag pops all three. Attribute values are decoded as they are read,
 * and element text when the element closes. Bad input throws FormatException: a missing terminator
 * (from SkipPast), a mismatched or unclosed tag, or a malformed attribute.
 */
using System.Collections;
using System.Text;

// Reads an XML document into XMLNodes: each element's children sit under their tag name as an XMLNodeList
// (document order), its attributes under "@name" and its trimmed text under "_text".
public class XMLParser {

	/// <summary>
	/// The returned root is never closed, so it holds only the top-level elements and never gets a
	/// "_text" key; text outside every element is collected into the root's buffer and then
	/// dropped.
	/// </summary>
	public XMLNode Parse (string content) {
		XMLNode root = new XMLNode ();
		Stack nodes = new Stack ();
		Stack texts = new Stack ();
		Stack tags = new Stack ();
		XMLNode current = root;
		StringBuilder text = new StringBuilder ();
		int pos = 0;

		while (pos < content.Length) {
			if (content [pos] != '<') {
				// Raw text, with its entities, is kept until the element closes, so all the text
				// pieces between child elements are decoded together.
				int next = content.IndexOf ('<', pos);
				if (next == -1) {
					next = content.Length;
				}
				text.Append (content, pos, next - pos);
				pos = next;
			} else if (string.CompareOrdinal (content, pos, "<?", 0, 2) == 0) {
				pos = SkipPast (content, pos, "?>");
			} else if (string.CompareOrdinal (content, pos, "<!--", 0, 4) == 0) {
				pos = SkipPast (content, pos, "-->");
			} else if (string.CompareOrdinal (content, pos, "<![CDATA[", 0, 9) == 0) {
				// end is just past "]]>", so the content runs from pos + 9 for end - pos - 12
				// characters; for "<![CDATA[x]]>" at 0, end is 13 and the length is 1.
				int end = SkipPast (content, pos, "]]>");
				// Its '&' escaped, so that Decode at the element's end gives the text back as it is
				text.Append (content.Substring (pos + 9, end - pos - 12).Replace ("&", "&amp;"));
				pos = end;
			} else if (string.CompareOrdinal (content, pos, "<!", 0, 2) == 0) {
				pos = SkipPast (content, pos, ">");
			} else if (string.CompareOrdinal (content, pos, "</", 0, 2) == 0) {
				int end = SkipPast (content, pos, ">");
				// end is just past '>', so the length end - pos - 3 leaves out "</" and ">"; Trim
				// accepts "</a >".
				string tag = content.Substring (pos + 2, end - pos - 3).Trim ();
				if (tags.Count == 0 || (string)tags.Peek () != tag) {
					throw new System.FormatException ("XML: unexpected </" + tag + "> at " + pos);
				}
				// The text is everything gathered since the start tag, around child elements too,
				// then trimmed, so an element holding only children gets "". Self-closing elements
				// never get "_text".
				current ["_text"] = Decode (text.ToString ().Trim ());
				current = (XMLNode)nodes.Pop ();
				// Brings back the parent's buffer, so text after this end tag goes on adding to
				// the parent's text.
				text = (StringBuilder)texts.Pop ();
				tags.Pop ();
				pos = end;
			} else {
				XMLNode element;
				string tag;
				bool closed;
				pos = ReadElement (content, pos + 1, current, out element, out tag, out closed);
				// A self-closing element has no end tag, so nothing is pushed and current stays
				// the parent.
				if (!closed) {
					nodes.Push (current);
					texts.Push (text);
					tags.Push (tag);
					current = element;
					text = new StringBuilder ();
				}
			}
		}

		if (tags.Count > 0) {
			throw new System.FormatException ("XML: <" + tags.Peek () + "> is not closed");
		}
		return root;
	}

	// Reads a start tag from just after its '<', adds the element to its parent and tells whether it closed itself.
	private static int ReadElement (string content, int pos, XMLNode parent, out XMLNode element, out string tag, out bool closed) {
		int start = pos;
		// The tag name ends at whitespace, '/' or '>'; "<>" gives an empty name and throws.
		while (pos < content.Length && !char.IsWhiteSpace (content [pos]) && content [pos] != '/' && content [pos] != '>') {
			pos++;
		}
		tag = content.Substring (start, pos - start);
		if (tag.Length == 0) {
			throw new System.FormatException ("XML: element without a name at " + start);
		}
		element = new XMLNode ();
		// Siblings with the same tag share one list, in document order.
		XMLNodeList list = parent [tag] as XMLNodeList;
		if (list == null) {
			list = new XMLNodeList ();
			parent [tag] = list;
		}
		list.Push (element);

		while (true) {
			while (pos < content.Length && char.IsWhiteSpace (content [pos])) {
				pos++;
			}
			if (pos >= content.Length) {
				throw new System.FormatException ("XML: <" + tag + " is not finished");
			}
			if (content [pos] == '>') {
				closed = false;
				return pos + 1;
			}
			if (content [pos] == '/') {
				closed = true;
				// After '/', everything up to the next '>' is skipped.
				return SkipPast (content, pos, ">");
			}
			int nameStart = pos;
			while (pos < content.Length && content [pos] != '=' && !char.IsWhiteSpace (content [pos]) && content [pos] != '>' && content [pos] != '/') {
				pos++;
			}
			string name = content.Substring (nameStart, pos - nameStart);
			while (pos < content.Length && char.IsWhiteSpace (content [pos])) {
				pos++;
			}
			if (pos >= content.Length || content [pos] != '=') {
				throw new System.FormatException ("XML: attribute " + name + " of <" + tag + "> has no value");
			}
			pos++;
			while (pos < content.Length && char.IsWhiteSpace (content [pos])) {
				pos++;
			}
			if (pos >= content.Length || (content [pos] != '"' && content [pos] != '\'')) {
				throw new System.FormatException ("XML: value of attribute " + name + " of <" + tag + "> is not quoted");
			}
			// The value ends at the next copy of its own quote character, so the other kind of
			// quote may appear inside it; a repeated attribute name overwrites the earlier value.
			int valueEnd = content.IndexOf (content [pos], pos + 1);
			if (valueEnd == -1) {
				throw new System.FormatException ("XML: value of attribute " + name + " of <" + tag + "> is not closed");
			}
			element ["@" + name] = Decode (content.Substring (pos + 1, valueEnd - pos - 1));
			pos = valueEnd + 1;
		}
	}

	// The position just after the next marker from pos.
	private static int SkipPast (string content, int pos, string marker) {
		int found = content.IndexOf (marker, pos, System.StringComparison.Ordinal);
		if (found == -1) {
			throw new System.FormatException ("XML: " + marker + " missing after " + pos);
		}
		// For "a-->b" searched from 0 for "-->", found is 1 and the result is 4.
		return found + marker.Length;
	}

	// Replaces the five predefined entities; any other is kept as it is.
	private static string Decode (string value) {
		if (value.IndexOf ('&') == -1) {
			return value;
		}
		StringBuilder decoded = new StringBuilder (value.Length);
		int pos = 0;
		while (pos < value.Length) {
			// An '&' with no later ';' is copied as it is.
			int semicolon = value [pos] == '&' ? value.IndexOf (';', pos) : -1;
			if (semicolon == -1) {
				decoded.Append (value [pos]);
				pos++;
				continue;
			}
			// Numeric references such as "&#65;" match no case and are left as they are.
			string entity = value.Substring (pos + 1, semicolon - pos - 1);
			string replacement = null;
			switch (entity) {
			case "lt":
				replacement = "<";
				break;
			case "gt":
				replacement = ">";
				break;
			case "amp":
				replacement = "&";
				break;
			case "quot":
				replacement = "\"";
				break;
			case "apos":
				replacement = "'";
				break;
			}
			// Only the '&' is emitted and the scan moves on one character, so the rest of an
			// unknown reference is copied literally: "&nbsp;" stays "&nbsp;".
			if (replacement == null) {
				decoded.Append ('&');
				pos++;
			} else {
				decoded.Append (replacement);
				pos = semicolon + 1;
			}
		}
		return decoded.ToString ();
	}
}
