// The host's commands: frames, clicks, mouse messages, messages, the GUI record, an object's state, level loads.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
	public static class Commands
	{
		public static void Run(string line)
		{
			// Removing empty entries lets runs of spaces count as a single separator.
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines, and lines whose first word starts with #, do nothing.
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			switch (w[0])
			{
				// Arguments are read by position with no count check, so a command with too few
				// words throws IndexOutOfRangeException.
				case "frames": Host.Frames(int.Parse(w[1])); break;
				case "click": Host.Click(F(w[1]), F(w[2])); break;
				case "mouse":
					// the object's name may hold spaces: the last three words are the phase and the position
					string name = string.Join(" ", w.Skip(1).Take(w.Length - 4));
					string phase = w[w.Length - 3];
					// Any phase word other than down or drag is sent as OnMouseUp.
					Host.Mouse(name, phase == "down" ? "OnMouseDown" : phase == "drag" ? "OnMouseDrag" : "OnMouseUp", F(w[w.Length - 2]), F(w[w.Length - 1]));
					break;
				case "send":
					// Every word between send and the last one forms the object name, and the last
					// word is the message: "send my box Open" sends Open to "my box".
					string targetName = string.Join(" ", w.Skip(1).Take(w.Length - 2));
					GameObject target = GameObject.Find(targetName);
					if (target == null) Host.Print("no object named " + targetName);
					else target.SendMessage(w[w.Length - 1]);
					break;
				case "screen": foreach (GUIControl c in GUI.lastPass) Console.WriteLine(c); break;
				case "show": Show(string.Join(" ", w.Skip(1))); break;
				case "load": Application.LoadLevel(w[1]); break;
				default: Console.WriteLine("unknown command: " + line); break;
			}
		}

		/// <summary>
		/// With the invariant culture, 1.5 parses the same in every locale.
		/// </summary>
		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static void Show(string name)
		{
			GameObject go = GameObject.Find(name);
			if (go == null) { Console.WriteLine("no object named " + name); return; }
			Transform t = go.transform;
			// The inactive note is added when the object or one of its parents is inactive.
			Console.WriteLine(name + ": position " + t.position + " scale " + t.localScale + " rotation " + t.eulerAngles + (go.activeInHierarchy ? "" : " (inactive)"));
			Renderer r = go.renderer;
			if (r != null)
				foreach (Material m in r.materials)
					Console.WriteLine("  material: " + string.Join(", ", m.textureNames.Select(p => p + "=" + (m.GetTexture(p) == null ? "none" : m.GetTexture(p).name)))
						+ "; " + string.Join(", ", m.colorNames.Select(p => p + "=" + m.GetColor(p))));
			GUITexture g = go.guiTexture;
			if (g != null) Console.WriteLine("  guiTexture: " + (g.texture == null ? "none" : g.texture.name));
			// For each script, only public instance fields of primitive, string or enum type are
			// listed.
			foreach (MonoBehaviour b in go.GetComponents(typeof(MonoBehaviour)))
				Console.WriteLine("  " + b.GetType().Name + ": " + string.Join(", ", b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
					.Where(f => f.FieldType.IsPrimitive || f.FieldType == typeof(string) || f.FieldType.IsEnum).Select(f => f.Name + "=" + f.GetValue(b))));
		}
	}
}
