/*
 * Holds one marker's data. Uid, Icon, Color and OnClick are fixed at creation, while the position,
 * the scale and the display flags can change later. Every public constructor delegates to the
 * private one, which sets the fixed values. Two of the public constructors also set Scale, and the
 * first uses white as the color.
 */
using System;
using UnityEngine;

namespace Markers.Models
{
	/// <summary>
	/// A world point shown on the HUD (and the map) with an icon; a tap on it runs OnClick.
	/// </summary>
	public class Marker
	{
		/// <summary>
		/// MarkerType starts as Default, the enum's zero value, until it is set.
		/// </summary>
		public enum Type
		{
			Default,
			Bubble
		}

		public Marker(string uid, string icon, Vector3 position, float maxScale, bool isScaling, bool isPulse, bool isBlink, Action onClick)
			: this(uid, icon, position, Color.white, onClick)
		{
		}

		public Marker(string uid, string icon, Vector3 position, float maxScale, Color color, Color rombColor, bool isScaling, bool isPulse, bool isBlink, Action onClick)
			: this(uid, icon, position, color, onClick)
		{
		}

		public Marker(string uid, string icon, Vector3 position, float maxScale, Color color, Color rombColor, bool isPulse, float scale, Action onClick)
			: this(uid, icon, position, color, onClick)
		{
			Scale = scale;
		}

		/// <summary>
		/// Scale is assigned after the private constructor runs, replacing its default of 1.
		/// </summary>
		public Marker(string uid, string icon, Vector3 position, Color color, Color rombColor, Action onClick, float scale)
			: this(uid, icon, position, color, onClick)
		{
			Scale = scale;
		}

		private Marker(string uid, string icon, Vector3 position, Color color, Action onClick)
		{
			Uid = uid;
			Icon = icon;
			Position = position;
			Color = color;
			OnClick = onClick;
		}

		public string Uid { get; }
		public string Icon { get; }
		/// <summary>
		/// Settable so a marker can be moved after it is created.
		/// </summary>
		public Vector3 Position { get; set; }
		public float Scale { get; set; } = 1f;
		public Color Color { get; }
		public Action OnClick { get; }
		public Type MarkerType { get; set; }
		public string NewRomb { get; set; }
		public string SupportUid { get; set; }
		public bool WithArrow { get; set; }
		public float ArrowSize { get; set; } = 1f;
		public bool Hide { get; set; }
		public bool IsAlwaysSelect { get; set; }
	}
}
