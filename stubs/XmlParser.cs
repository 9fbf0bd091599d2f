// Stand-in for the lightweight XML parser package the game uses (namespace XmlParser): a tree of Hashtables and
// ArrayLists addressed by paths such as "Langs>0>lang", "id>0>_text" and "@attr"; the parsing is System.Xml's.
using System.Collections;
using System.Linq;
using System.Xml.Linq;

namespace XmlParser
{
	public class XMLParser
	{
		public XMLNode Parse(string content)
		{
			var doc = XDocument.Parse(content.TrimStart('\uFEFF'));
			var root = new XMLNode();
			root["_name"] = "";
			var list = new XMLNodeList { Build(doc.Root) };
			root[doc.Root.Name.LocalName] = list;
			return root;
		}

		static XMLNode Build(XElement e)
		{
			var n = new XMLNode();
			n["_name"] = e.Name.LocalName;
			n["_text"] = string.Concat(e.Nodes().OfType<XText>().Select(t => t.Value));
			foreach (var a in e.Attributes()) n["@" + a.Name.LocalName] = a.Value;
			foreach (var c in e.Elements())
			{
				string key = c.Name.LocalName;
				if (!(n[key] is XMLNodeList l)) n[key] = l = new XMLNodeList();
				l.Add(Build(c));
			}
			return n;
		}
	}

	public class XMLNode : Hashtable
	{
		object Walk(string path)
		{
			object cur = this;
			foreach (var seg in path.Split('>'))
			{
				if (cur is XMLNodeList list) cur = int.TryParse(seg, out int i) && i >= 0 && i < list.Count ? list[i] : null;
				else if (cur is XMLNode node) cur = node[seg];
				else return null;
			}
			return cur;
		}
		public XMLNodeList GetNodeList(string path) => Walk(path) as XMLNodeList;
		public XMLNode GetNode(string path) => Walk(path) as XMLNode;
		public string GetValue(string path) => Walk(path) as string;
	}

	public class XMLNodeList : ArrayList { }
}
