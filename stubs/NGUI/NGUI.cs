// Stand-in for NGUI, the Unity UI kit the scripts use (no registry serves it): widgets that keep
// their sprite, text, colour and depth, a button's enabled state, a grid that orders and lays out
// its children, position tweens on the frame loop, and sounds recorded as played. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	public Pivot pivot = Pivot.Center;
	public Color color = Color.white;
	public int depth;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

/// <summary>
/// Its children are its transform's children. Reposition orders them by sorting (None keeps the
/// child order, Custom uses onCustomSort, Horizontal orders by x), lays them out in a row and calls
/// onReposition.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Sorting
	{
		None,
		Horizontal,
		Custom
	}

	public delegate void OnReposition();

	public Sorting sorting = Sorting.None;
	public Comparison<Transform> onCustomSort;
	public OnReposition onReposition;
	public bool repositionNow;
	public float cellWidth = 40f;

	private void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>A new list of the children in the grid's order.</summary>
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
		{
			list.Add(child);
		}
		if (sorting == Sorting.Horizontal)
		{
			list = list.OrderBy(t => t.localPosition.x).ToList();
		}
		else if (sorting == Sorting.Custom && onCustomSort != null)
		{
			list.Sort(onCustomSort);
		}
		return list;
	}

	public void Reposition()
	{
		repositionNow = false;
		ResetPosition(GetChildList());
		if (onReposition != null)
		{
			onReposition();
		}
	}

	public void AddChild(Transform trans)
	{
		if (trans != null)
		{
			trans.parent = transform;
			ResetPosition(GetChildList());
		}
	}

	/// <summary>Lays out the other children; the removed one keeps its parent.</summary>
	public bool RemoveChild(Transform t)
	{
		List<Transform> list = GetChildList();
		if (list.Remove(t))
		{
			ResetPosition(list);
			return true;
		}
		return false;
	}

	private void ResetPosition(List<Transform> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			list[i].localPosition = new Vector3(i * cellWidth, 0f, list[i].localPosition.z);
		}
	}
}

public class SpringPosition : MonoBehaviour
{
}

/// <summary>Moves its object's localPosition to the target over the duration, frame by frame.</summary>
public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration;
	private double startTime;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
		tween.from = go.transform.localPosition;
		tween.to = pos;
		tween.duration = duration;
		tween.startTime = EngineLoop.time;
		tween.enabled = true;
		if (duration <= 0f)
		{
			tween.Update();
		}
		return tween;
	}

	private void Update()
	{
		float f = duration > 0f ? (float)((EngineLoop.time - startTime) / duration) : 1f;
		if (f >= 1f)
		{
			transform.localPosition = to;
			enabled = false;
		}
		else
		{
			transform.localPosition = Vector3.Lerp(from, to, f);
		}
	}
}

public static class NGUITools
{
	/// <summary>0 turns the sounds off.</summary>
	public static float soundVolume = 1f;

	public static readonly List<AudioClip> playedClips = new List<AudioClip>();

	public static void PlaySound(AudioClip clip)
	{
		if (clip != null && soundVolume > 0.01f)
		{
			playedClips.Add(clip);
		}
	}
}
