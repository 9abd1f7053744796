// Stand-in for UnityEngine.GUI: immediate-mode controls record what each frame's OnGUI shows; the host clicks and types.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static readonly List<string> s_Drawn = new List<string>();
		static int s_Frame = -1;
		static string s_Click, s_Typed;
		static int s_ClickFrame = -2, s_TypedFrame = -2;
		static bool s_Enabled = true, s_Changed;

		// Host: the controls drawn this frame, one line each, e.g. "Button: OK" or "SelectionGrid: [Next] Replay Menu".
		public static IList<string> drawn { get { return s_Frame == Time.frameCount ? s_Drawn.AsReadOnly() : new List<string>().AsReadOnly(); } }

		// Host: the next frame's Button or SelectionGrid cell with this text is clicked.
		public static void Click(string text) { s_Click = text; s_ClickFrame = Time.frameCount; }

		// Host: the next frame's text field holds this text.
		public static void Type(string text) { s_Typed = text; s_TypedFrame = Time.frameCount; }

		public static bool enabled { get { Begin(); return s_Enabled; } set { Begin(); s_Enabled = value; } }
		public static bool changed { get { Begin(); return s_Changed; } }

		// Engine.Reset: nothing drawn, clicked or typed.
		internal static void Reset()
		{
			s_Frame = -1;
			s_Click = s_Typed = null;
		}

		// A new frame clears the record and the state.
		static void Begin()
		{
			if (s_Frame == Time.frameCount)
				return;
			s_Frame = Time.frameCount;
			s_Drawn.Clear();
			s_Enabled = true;
			s_Changed = false;
		}

		static void Record(string kind, string text)
		{
			Begin();
			s_Drawn.Add(kind + (s_Enabled ? ": " : " (disabled): ") + text);
		}

		static bool Clicked(string text)
		{
			if (!s_Enabled || text != s_Click || !Input.IsThisFrame(s_ClickFrame))
				return false;
			s_Click = null;
			s_Changed = true;
			return true;
		}

		public static void BeginGroup(Rect position) { Begin(); }

		public static void EndGroup() { Begin(); }

		public static void Label(Rect position, string text) { Record("Label", text); }

		public static void Box(Rect position, Texture image) { Record("Box", image ? image.name : ""); }

		public static bool Button(Rect position, string text)
		{
			Record("Button", text);
			return Clicked(text);
		}

		public static string TextField(Rect position, string text)
		{
			Begin();
			if (s_Enabled && s_Typed != null && Input.IsThisFrame(s_TypedFrame))
			{
				s_Changed |= s_Typed != text;
				text = s_Typed;
				s_Typed = null;
			}
			Record("TextField", text);
			return text;
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			Begin();
			for (int i = 0; i < texts.Length; i++)
				if (Clicked(texts[i]))
					selected = i;
			string cells = "";
			for (int i = 0; i < texts.Length; i++)
				cells += (i > 0 ? " " : "") + (i == selected ? "[" + texts[i] + "]" : texts[i]);
			Record("SelectionGrid", cells);
			return selected;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			value = Mathf.Clamp(value, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
			Record("Slider", value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
			return value;
		}
	}
}
