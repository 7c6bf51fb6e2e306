// Stand-in for UnityEngine.Input, iPhoneInput and iPhoneKeyboard (Unity's engine is not here): what the host
// sets through Engine.SetMouse, Engine.SetAcceleration and Engine.TypeText.
namespace UnityEngine
{
	public static class Input
	{
		static readonly bool[] held = new bool[3], heldNext = new bool[3];
		static Vector3 position, positionNext;

		public static Vector3 mousePosition { get { return position; } }
		public static bool GetMouseButton(int button) { return held[button]; }

		internal static void Set(Vector3 pos, bool down, int button)
		{
			positionNext = pos;
			heldNext[button] = down;
		}
		internal static void BeginFrame()
		{
			for (int i = 0; i < held.Length; i++) held[i] = heldNext[i];
			position = positionNext;
		}
		internal static void Reset()
		{
			for (int i = 0; i < held.Length; i++) held[i] = heldNext[i] = false;
			position = positionNext = Vector3.zero;
			iPhoneInput.acceleration = Vector3.zero;
			iPhoneKeyboard.current = null;
		}
	}

	public static class iPhoneInput
	{
		public static Vector3 acceleration { get; internal set; }
	}

	public enum iPhoneKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	/// <summary>The on-screen keyboard: Open shows it; the host types and presses Done.</summary>
	public class iPhoneKeyboard
	{
		internal static iPhoneKeyboard current;

		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; internal set; }

		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
		{
			current = new iPhoneKeyboard { text = text ?? "", active = true };
			return current;
		}
	}
}
