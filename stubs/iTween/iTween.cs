// Stand-in for the iTween plug-in (headless; see README): each tween is an iTween component on the
// tweened object that animates over scaled game time, then sets the exact end value and sends
// "oncomplete" to "oncompletetarget" (default: the tweened object).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeOutExpo
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	private enum Kind
	{
		Move,
		Scale,
		Color,
		Fade,
		PunchScale
	}

	private static List<iTween> running = new List<iTween>();

	private Kind kind;
	private Hashtable args;
	private float time = 1f;
	private float delay;
	private EaseType easeType = EaseType.easeOutExpo;
	private LoopType loopType = LoopType.none;
	private bool isLocal;
	private bool includeChildren = true;
	private string onComplete;
	private GameObject onCompleteTarget;
	private object onCompleteParams;

	private bool started;
	private bool stopped;
	private bool reverse;
	private float elapsed;

	private Vector3 fromVector;
	private Vector3 toVector;
	private Renderer[] renderers;
	private GUITexture[] guiTextures;
	private Color[] fromColors;
	private Color[] toColors;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Move, args);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Kind.Scale, Hash("scale", scale, "time", time));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Scale, args);
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		Launch(target, Kind.Fade, Hash("alpha", alpha, "time", time));
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Fade, args);
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Color, args);
	}

	public static void PunchScale(GameObject target, Hashtable args)
	{
		Launch(target, Kind.PunchScale, args);
	}

	// Removes every tween running on the object.
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in running.ToArray())
		{
			if (tween == null)
			{
				running.Remove(tween);
			}
			else if (tween.gameObject == target)
			{
				tween.Remove();
			}
		}
	}

	// A Catmull-Rom curve through every point of the path, the ends included; percent 0..1 runs
	// over the path's sections evenly.
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		int count = path.Length;
		if (count == 1)
		{
			return path[0];
		}
		Vector3[] points = new Vector3[count + 2];
		Array.Copy(path, 0, points, 1, count);
		points[0] = path[0] + (path[0] - path[1]);
		points[count + 1] = path[count - 1] + (path[count - 1] - path[count - 2]);
		int sections = count - 1;
		int current = Mathf.Clamp(Mathf.FloorToInt(percent * sections), 0, sections - 1);
		float u = percent * sections - current;
		Vector3 a = points[current];
		Vector3 b = points[current + 1];
		Vector3 c = points[current + 2];
		Vector3 d = points[current + 3];
		return 0.5f * ((3f * b - a - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (c - a) * u + 2f * b);
	}

	private static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry entry in args)
		{
			table[entry.Key] = entry.Value;
		}
		// A new tween replaces one of the same kind already running on the object.
		foreach (iTween other in running.ToArray())
		{
			if (other != null && other.gameObject == target && SameKind(other.kind, kind))
			{
				other.Remove();
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = table;
		tween.ReadArgs();
		if (!running.Contains(tween))
		{
			running.Add(tween);
		}
	}

	private static bool SameKind(Kind a, Kind b)
	{
		bool aColor = a == Kind.Color || a == Kind.Fade;
		bool bColor = b == Kind.Color || b == Kind.Fade;
		return a == b || (aColor && bColor);
	}

	void Awake()
	{
		if (!running.Contains(this))
		{
			running.Add(this);
		}
	}

	void OnDestroy()
	{
		running.Remove(this);
	}

	private void ReadArgs()
	{
		if (args.Contains("time"))
		{
			time = Convert.ToSingle(args["time"]);
		}
		if (args.Contains("delay"))
		{
			delay = Convert.ToSingle(args["delay"]);
		}
		if (args.Contains("easetype"))
		{
			easeType = ParseEnum(args["easetype"], easeType);
		}
		if (args.Contains("looptype"))
		{
			loopType = ParseEnum(args["looptype"], loopType);
		}
		if (args.Contains("islocal"))
		{
			isLocal = (bool)args["islocal"];
		}
		if (args.Contains("includechildren"))
		{
			includeChildren = (bool)args["includechildren"];
		}
		// Only oncomplete is read among the callbacks: the onstart and onupdate keys,
		// ignoretimescale and speed are ignored here, while iTween sends those messages, can run
		// on real time and works the duration out from speed.
		onComplete = args["oncomplete"] as string;
		onCompleteTarget = args["oncompletetarget"] as GameObject;
		onCompleteParams = args["oncompleteparams"];
	}

	// Takes the enum value itself or its name (case and spaces ignored); else keeps the default.
	private static T ParseEnum<T>(object value, T fallback) where T : struct
	{
		if (value is T)
		{
			return (T)value;
		}
		T parsed;
		string name = value as string;
		if (name != null && Enum.TryParse<T>(name.Replace(" ", string.Empty), true, out parsed))
		{
			return parsed;
		}
		Debug.LogWarning("iTween: unsupported value " + value + ", default used.");
		return fallback;
	}

	void Update()
	{
		if (stopped)
		{
			return;
		}
		elapsed += Time.deltaTime;
		if (!started)
		{
			if (elapsed < delay)
			{
				return;
			}
			elapsed -= delay;
			started = true;
			Begin();
		}
		if (elapsed < time)
		{
			float percent = elapsed / time;
			Apply(reverse ? 1f - percent : percent, false);
			return;
		}
		if (loopType == LoopType.none)
		{
			Apply(1f, true);
			Remove();
			if (!string.IsNullOrEmpty(onComplete))
			{
				GameObject receiver = onCompleteTarget != null ? onCompleteTarget : gameObject;
				receiver.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
			}
			return;
		}
		elapsed = time > 0f ? elapsed - time : 0f;
		if (loopType == LoopType.pingPong)
		{
			reverse = !reverse;
		}
		Apply(reverse ? 1f : 0f, false);
	}

	private void Remove()
	{
		if (stopped)
		{
			return;
		}
		stopped = true;
		running.Remove(this);
		Destroy(this);
	}

	// Takes the start values when the delay is over and works out the end values.
	private void Begin()
	{
		switch (kind)
		{
		// No "path" key is read, so MoveTo goes straight to its end point, while iTween's MoveTo
		// follows a "path" array through its points when one is given.
		case Kind.Move:
			fromVector = isLocal ? transform.localPosition : transform.position;
			toVector = ReadVector("position", fromVector, isLocal);
			break;
		case Kind.Scale:
			fromVector = transform.localScale;
			toVector = ReadVector("scale", fromVector, true);
			break;
		case Kind.PunchScale:
			fromVector = transform.localScale;
			toVector = ReadVector("amount", Vector3.zero, true);
			break;
		case Kind.Color:
		case Kind.Fade:
			CollectColors();
			break;
		}
	}

	// The vector under the key (a Vector3, or a Transform's position/scale), else the start vector
	// with the "x", "y", "z" keys given.
	private Vector3 ReadVector(string key, Vector3 start, bool local)
	{
		object value = args[key];
		if (value is Vector3)
		{
			return (Vector3)value;
		}
		Transform other = value as Transform;
		if (other != null)
		{
			if (kind == Kind.Scale)
			{
				return other.localScale;
			}
			return local ? other.localPosition : other.position;
		}
		Vector3 result = start;
		if (args.Contains("x"))
		{
			result.x = Convert.ToSingle(args["x"]);
		}
		if (args.Contains("y"))
		{
			result.y = Convert.ToSingle(args["y"]);
		}
		if (args.Contains("z"))
		{
			result.z = Convert.ToSingle(args["z"]);
		}
		return result;
	}

	private void CollectColors()
	{
		List<Renderer> rendererList = new List<Renderer>();
		List<GUITexture> guiTextureList = new List<GUITexture>();
		if (includeChildren)
		{
			rendererList.AddRange(GetComponentsInChildren<Renderer>());
			guiTextureList.AddRange(GetComponentsInChildren<GUITexture>());
		}
		else
		{
			if (GetComponent<Renderer>() != null)
			{
				rendererList.Add(GetComponent<Renderer>());
			}
			if (GetComponent<GUITexture>() != null)
			{
				guiTextureList.Add(GetComponent<GUITexture>());
			}
		}
		rendererList.RemoveAll(item => item.material == null);
		renderers = rendererList.ToArray();
		guiTextures = guiTextureList.ToArray();
		fromColors = new Color[renderers.Length + guiTextures.Length];
		toColors = new Color[fromColors.Length];
		for (int i = 0; i < fromColors.Length; i++)
		{
			fromColors[i] = i < renderers.Length ? renderers[i].material.color : guiTextures[i - renderers.Length].color;
			toColors[i] = EndColor(fromColors[i]);
		}
	}

	private Color EndColor(Color start)
	{
		Color end = start;
		if (kind == Kind.Fade)
		{
			end.a = Convert.ToSingle(args.Contains("amount") ? args["amount"] : (args.Contains("alpha") ? args["alpha"] : 0f));
			return end;
		}
		if (args["color"] is Color)
		{
			return (Color)args["color"];
		}
		if (args.Contains("r"))
		{
			end.r = Convert.ToSingle(args["r"]);
		}
		if (args.Contains("g"))
		{
			end.g = Convert.ToSingle(args["g"]);
		}
		if (args.Contains("b"))
		{
			end.b = Convert.ToSingle(args["b"]);
		}
		if (args.Contains("a"))
		{
			end.a = Convert.ToSingle(args["a"]);
		}
		return end;
	}

	// Sets the tweened values at a point 0..1 of the run; at the end, the exact end values.
	private void Apply(float percent, bool end)
	{
		switch (kind)
		{
		case Kind.Move:
			Vector3 position = end ? toVector : Interpolate(fromVector, toVector, Ease(easeType, percent));
			if (isLocal)
			{
				transform.localPosition = position;
			}
			else
			{
				transform.position = position;
			}
			break;
		case Kind.Scale:
			transform.localScale = end ? toVector : Interpolate(fromVector, toVector, Ease(easeType, percent));
			break;
		case Kind.PunchScale:
			transform.localScale = end ? fromVector : fromVector + toVector * Punch(percent);
			break;
		case Kind.Color:
		case Kind.Fade:
			float eased = Ease(easeType, percent);
			for (int i = 0; i < fromColors.Length; i++)
			{
				Color from = fromColors[i];
				Color to = toColors[i];
				Color color = end ? to : new Color(from.r + (to.r - from.r) * eased, from.g + (to.g - from.g) * eased, from.b + (to.b - from.b) * eased, from.a + (to.a - from.a) * eased);
				if (i < renderers.Length)
				{
					renderers[i].material.color = color;
				}
				else
				{
					guiTextures[i - renderers.Length].color = color;
				}
			}
			break;
		}
	}

	private static Vector3 Interpolate(Vector3 from, Vector3 to, float value)
	{
		return from + (to - from) * value;
	}

	private static float Ease(EaseType type, float p)
	{
		switch (type)
		{
		case EaseType.easeInQuad:
			return p * p;
		case EaseType.easeOutQuad:
			return p * (2f - p);
		case EaseType.easeInOutQuad:
			return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
		case EaseType.easeOutExpo:
			return 1f - Mathf.Pow(2f, -10f * p);
		default:
			return p;
		}
	}

	// A shake that fades out: 0 at both ends, first swing toward the full amount.
	private static float Punch(float p)
	{
		return Mathf.Sin(p * Mathf.PI * 4f) * (1f - p);
	}
}
