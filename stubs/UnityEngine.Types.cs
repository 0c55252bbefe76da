// Stand-in for the rest of UnityEngine that src/ calls: value types, Mathf, Random, Time, Input,
// Application, PlayerPrefs (a plain text file), and components that draw or play nothing here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float _x, float _y)
		{
			x = _x;
			y = _y;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public static implicit operator Vector3(Vector2 _vector)
		{
			return new Vector3(_vector.x, _vector.y, 0f);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float _x, float _y, float _z)
		{
			x = _x;
			y = _y;
			z = _z;
		}

		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

		public static Vector3 operator +(Vector3 _a, Vector3 _b)
		{
			return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
		}

		public static Vector3 operator -(Vector3 _a, Vector3 _b)
		{
			return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float _r, float _g, float _b, float _a)
		{
			r = _r;
			g = _g;
			b = _b;
			a = _a;
		}

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
	}

	public static class Mathf
	{
		public static float Lerp(float _a, float _b, float _t)
		{
			_t = _t < 0f ? 0f : (_t > 1f ? 1f : _t);
			return _a + (_b - _a) * _t;
		}

		public static int RoundToInt(float _value)
		{
			return (int)Math.Round(_value, MidpointRounding.ToEven);
		}

		public static float Sin(float _value)
		{
			return (float)Math.Sin(_value);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>
		/// Both ends can come out.
		/// </summary>
		public static float Range(float _min, float _max)
		{
			return _min + value * (_max - _min);
		}

		/// <summary>
		/// The upper end never comes out.
		/// </summary>
		public static int Range(int _min, int _max)
		{
			return random.Next(_min, _max);
		}

		public static float value { get { return random.Next(0, 1000001) / 1000000f; } }
	}

	/// <summary>
	/// Game time: every frame is a fixed step of a 60 frames a second.
	/// </summary>
	public static class Time
	{
		public static float time;
		public static float deltaTime = 1f / 60f;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static KeyCode? pressed;

		/// <summary>
		/// The host presses a key; GetKeyDown answers true in the next frame only.
		/// </summary>
		public static void Press(KeyCode _key)
		{
			pressed = _key;
		}

		public static bool GetKeyDown(KeyCode _key)
		{
			return pressed == _key;
		}
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static bool quit;

		/// <summary>
		/// Ends the host after the frame.
		/// </summary>
		public static void Quit()
		{
			quit = true;
		}

		public static void OpenURL(string _url)
		{
			Console.WriteLine("open " + _url);
		}
	}

	/// <summary>
	/// Kept in a plain text file, a key and its value a line (key=value), in the working directory;
	/// Save writes it.
	/// </summary>
	public static class PlayerPrefs
	{
		static string file = "PlayerPrefs.txt";
		static Dictionary<string, string> loaded;

		public static string path { get { return file; } set { file = value; loaded = null; } }

		static Dictionary<string, string> values
		{
			get
			{
				if (loaded == null)
				{
					loaded = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0].Trim(), p => p[1].Trim()) : new Dictionary<string, string>();
				}
				return loaded;
			}
		}

		public static int GetInt(string _key, int _defaultValue)
		{
			return values.TryGetValue(_key, out string value) ? int.Parse(value) : _defaultValue;
		}

		public static string GetString(string _key, string _defaultValue)
		{
			return values.TryGetValue(_key, out string value) ? value : _defaultValue;
		}

		public static void SetInt(string _key, int _value)
		{
			values[_key] = _value.ToString();
		}

		public static void SetString(string _key, string _value)
		{
			values[_key] = _value;
		}

		public static void Save()
		{
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class Sprite : Object
	{
		public Sprite(string _name)
		{
			name = _name;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string _header)
		{
		}
	}

	public class AnimationCurve
	{
	}

	/// <summary>
	/// Plays nothing here.
	/// </summary>
	public class Animation : Behaviour
	{
		public void Play()
		{
		}

		public void Stop()
		{
		}

		public void Rewind()
		{
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class AudioClip : Object
	{
	}

	/// <summary>
	/// There is no sound device: playing makes no sound.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip _clip)
		{
		}
	}
}
