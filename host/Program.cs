/*
 * Drives the game from standard input: Main registers the scene builders, loads Menu, then gives
 * each line to Run, which dispatches on the first space-separated word. Commands reach the game by
 * reflection (click calls a method, slide sets a Slider field, get reads a member) or through the
 * static Input state, and wait runs Engine frames of 1/60 s.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part: registers the scenes, loads the Menu, then runs one typed command a line from
/// standard input while the engine stand-in prints what a player would notice.
/// </summary>
public static class Program
{
	public static void Main ()
	{
		Scenes.Register ();
		SceneManager.LoadScene ("Menu");
		string line;
		while ((line = Console.ReadLine ()) != null)
			Run (line);
	}

	public static void Run (string line)
	{
		// Repeated spaces give no empty words; a blank line has zero words and maps to the empty
		// case, which does nothing.
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w.Length == 0 ? "" : w [0]) {
			case "":
				break;
			case "click":
				Click (w [1], w.Length > 2 ? w [2] : null);
				break;
			case "slide":
				string[] slide = w [1].Split ('.');
				Component owner = Find (slide [0]);
				FieldInfo field = owner.GetType ().GetField (slide [1]) ?? throw new UnknownException ("no field " + w [1]);
				((Slider)field.GetValue (owner)).value = Number (w [2]);
				break;
			case "key":
				Input.SetKey (Enum.Parse<KeyCode> (w [1]), w [2] == "down");
				break;
			case "mouse":
				Input.SetAxis ("Mouse X", Number (w [1]));
				Input.SetAxis ("Mouse Y", Number (w [2]));
				break;
			case "touch":
				Touch (w);
				break;
			case "wait":
				// Seconds become 60 Hz frames: wait 0.5 gives Math.Round (30) = 30 frames of 1/60
				// s, while anything up to 1/120 s, or negative, runs none.
				for (int i = (int)Math.Round (Number (w [1]) * 60); i > 0; i--)
					Engine.Frame (1f / 60f);
				break;
			case "get":
				Console.WriteLine (w [1] + " = " + Get (w [1]));
				break;
			default:
				throw new UnknownException ("unknown command: " + line);
			}
		} catch (Exception e) when (e is UnknownException || e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
			Console.WriteLine (e is UnknownException ? e.Message : "cannot read: " + line);
		}
	}

	/// <summary>What a UI button does: calls the public method on the scene's component of that type.</summary>
	static void Click (string target, string argument)
	{
		string[] parts = target.Split ('.');
		Component component = Find (parts [0]);
		// Takes the first public method with that name that has one parameter when an argument is
		// given, or none when it is not.
		MethodInfo method = component.GetType ().GetMethods ()
			.FirstOrDefault (m => m.Name == parts [1] && m.GetParameters ().Length == (argument == null ? 0 : 1))
			?? throw new UnknownException ("no method " + target);
		// The argument is converted to the parameter's type in invariant culture, so "0.5" fills a
		// float parameter on any locale.
		object[] args = argument == null ? new object[0]
			: new[] { Convert.ChangeType (argument, method.GetParameters () [0].ParameterType, CultureInfo.InvariantCulture) };
		// DoNotWrapExceptions lets an exception from the game surface as itself rather than as
		// TargetInvocationException.
		method.Invoke (component, BindingFlags.DoNotWrapExceptions, null, args, null);
	}

	/// <summary>A finger on a mobile screen, replacing the finger of that id; "none" lifts them all.</summary>
	static void Touch (string[] w)
	{
		// Any touch command, "none" included, switches to mobile mode, and nothing here switches
		// it back.
		Application.isMobilePlatform = true;
		if (w [1] == "none") {
			Input.touches = new Touch[0];
			return;
		}
		var touch = new Touch {
			fingerId = int.Parse (w [1]),
			position = new Vector2 (Number (w [2]), Number (w [3])),
			phase = Enum.Parse<TouchPhase> (w [4]),
			deltaPosition = w.Length > 6 ? new Vector2 (Number (w [5]), Number (w [6])) : Vector2.zero
		};
		// A finger with the same id is dropped before the new one is appended, so each id appears
		// at most once.
		Input.touches = Input.touches.Where (t => t.fingerId != touch.fingerId).Append (touch).ToArray ();
	}

	/// <summary>The value of GameObject.Component.member, or GameObject.member.</summary>
	static object Get (string path)
	{
		string[] parts = path.Split ('.');
		GameObject obj = UnityEngine.Object.FindObjectsOfType<Transform> (true).FirstOrDefault (t => t.name == parts [0])?.gameObject
			?? throw new UnknownException ("no object " + parts [0]);
		// With three or more parts the second names the component by its type name; with two, the
		// member is read off the GameObject itself.
		object owner = parts.Length > 2
			? obj.GetComponents<Component> ().FirstOrDefault (c => c.GetType ().Name == parts [1]) ?? throw new UnknownException ("no component " + parts [1])
			: obj;
		MemberInfo member = owner.GetType ().GetMember (parts [parts.Length - 1], MemberTypes.Field | MemberTypes.Property,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault () ?? throw new UnknownException ("no member " + path);
		return member is PropertyInfo property ? property.GetValue (owner) : ((FieldInfo)member).GetValue (owner);
	}

	/// <summary>
	/// Active components sort first because false orders before true, so an inactive one is used
	/// only when no active one has that type name.
	/// </summary>
	static Component Find (string typeName) =>
		UnityEngine.Object.FindObjectsOfType<Component> (true).OrderBy (c => !c.gameObject.activeInHierarchy).FirstOrDefault (c => c.GetType ().Name == typeName)
		?? throw new UnknownException ("no component " + typeName);

	static float Number (string text) => float.Parse (text, CultureInfo.InvariantCulture);

	class UnknownException : Exception
	{
		public UnknownException (string message) : base (message) { }
	}
}
