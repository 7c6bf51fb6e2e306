using System;
using UnityEngine;

/// <summary>
/// On "PinSetup", whose children Pin_1 to Pin_10 are the pins (each with a Rigidbody and a Renderer).
/// Counts the pins down, the golden ones among them and the splits; racks the pins for each ball.
/// </summary>
[Serializable]
public class PinController : MonoBehaviour
{
	// Names of the golden pins, as the pins are named, e.g. "Pin_5".
	public string[] GoldenPins;

	// A pin is down when tipped more than DownAngle degrees from upright, or when it has dropped
	// more than DropDistance below where it was racked (off the deck).
	public float DownAngle;

	public float DropDistance;

	private GameObject[] Pins;

	private Vector3[] StartPositions;

	private Quaternion[] StartRotations;

	// The pins that stood when the current ball started.
	private bool[] StoodAtStart;

	// Row from the head pin and column in half pin spacings of Pin_1 to Pin_10. Two pins touch when
	// the row and column differences add up to 2: side by side, one behind the other diagonally,
	// or straight behind (the 2-8 and 3-9 sleepers).
	private int[] PinRow = new int[] { 0, 1, 1, 2, 2, 2, 3, 3, 3, 3 };

	private int[] PinColumn = new int[] { 0, -1, 1, -2, 0, 2, -3, -1, 1, 3 };

	// The split leaves that have a name: the standing pins, then the name.
	private string[] SplitTable = new string[] {
		"7-10", "SPLIT710",
		"4-6", "Goal Posts",
		"8-10", "Cincinnati",
		"5-10", "Woolworth",
		"5-7", "Dime Store",
		"5-7-10", "Sour Apple",
		"4-6-7-10", "Golden Gate",
		"3-7-10", "Christmas Tree",
		"2-7", "Baby Split",
		"4-6-7-8-10", "The Big Five",
		"2-4-6-7-8-10", "The Big Six",
		"4-6-7-9-10", "The Greek Church",
		"7-8-10", "Clothesline",
		"6-7", "6-7 Split",
		"3-7", "3-7 Split",
		"2-10", "2-10 Split",
		"3-10", "3-10 Split",
		"4-10", "4-10 Split"
	};

	public PinController()
	{
		GoldenPins = new string[0];
		DownAngle = 45;
		DropDistance = 10;
	}

	public virtual void Awake()
	{
		Pins = new GameObject[10];
		StartPositions = new Vector3[10];
		StartRotations = new Quaternion[10];
		StoodAtStart = new bool[10];
		for (int i = 0; i < 10; i++)
		{
			Pins[i] = transform.Find("Pin_" + (i + 1)).gameObject;
			StartPositions[i] = Pins[i].transform.localPosition;
			StartRotations[i] = Pins[i].transform.localRotation;
			StoodAtStart[i] = true;
		}
	}

	public virtual bool PinDown(int i)
	{
		Transform pin = Pins[i].transform;
		return Vector3.Dot(pin.up, Vector3.up) < Mathf.Cos(DownAngle * Mathf.Deg2Rad) || pin.localPosition.y < StartPositions[i].y - DropDistance;
	}

	public virtual bool PinStanding(int i)
	{
		return Pins[i].active && !PinDown(i);
	}

	public virtual int pinsKnockedDown()
	{
		int count = 0;
		for (int i = 0; i < 10; i++)
		{
			if (StoodAtStart[i] && PinDown(i))
			{
				count++;
			}
		}
		return count;
	}

	public virtual int PinsUpCount()
	{
		int count = 0;
		for (int i = 0; i < 10; i++)
		{
			if (PinStanding(i))
			{
				count++;
			}
		}
		return count;
	}

	public virtual bool AllPinsAsleep()
	{
		for (int i = 0; i < 10; i++)
		{
			if (Pins[i].active && !Pins[i].rigidbody.IsSleeping())
			{
				return false;
			}
		}
		return true;
	}

	public virtual bool HitGoldenPin(string pinName)
	{
		return Array.IndexOf(GoldenPins, pinName) != -1;
	}

	public virtual int GoldPinsKnockedDown()
	{
		int count = 0;
		for (int i = 0; i < 10; i++)
		{
			if (StoodAtStart[i] && PinDown(i) && HitGoldenPin(Pins[i].name))
			{
				count++;
			}
		}
		return count;
	}

	public virtual int QuickGPCheck()
	{
		return GoldPinsKnockedDown();
	}

	/// <summary>
	/// After a first ball that took the head pin: when the standing pins fall into two or more
	/// groups that do not touch, the split's name from SplitTable, else "Split". "" for no split.
	/// </summary>
	public virtual string CheckForSplits()
	{
		if (PinStanding(0))
		{
			return string.Empty;
		}
		// Each standing pin takes the lowest pin number of those it touches until nothing
		// changes; a group is left with the number of its lowest pin.
		int[] group = new int[10];
		string leave = string.Empty;
		for (int i = 0; i < 10; i++)
		{
			if (PinStanding(i))
			{
				group[i] = i + 1;
				leave = leave == string.Empty ? "" + (i + 1) : leave + "-" + (i + 1);
			}
		}
		bool changed = true;
		while (changed)
		{
			changed = false;
			for (int i = 0; i < 10; i++)
			{
				for (int j = 0; j < 10; j++)
				{
					if (group[i] != 0 && group[j] != 0 && group[j] < group[i] && Mathf.Abs(PinRow[i] - PinRow[j]) + Mathf.Abs(PinColumn[i] - PinColumn[j]) == 2)
					{
						group[i] = group[j];
						changed = true;
					}
				}
			}
		}
		int groups = 0;
		for (int i = 0; i < 10; i++)
		{
			if (group[i] == i + 1)
			{
				groups++;
			}
		}
		if (groups < 2)
		{
			return string.Empty;
		}
		for (int k = 0; k < SplitTable.Length; k += 2)
		{
			if (SplitTable[k] == leave)
			{
				return SplitTable[k + 1];
			}
		}
		return "Split";
	}

	public virtual void hideAllPins()
	{
		for (int i = 0; i < 10; i++)
		{
			Pins[i].renderer.enabled = false;
		}
	}

	public virtual void hideOffPins()
	{
		for (int i = 0; i < 10; i++)
		{
			if (PinDown(i))
			{
				Pins[i].renderer.enabled = false;
			}
		}
	}

	/// <summary>
	/// All ten pins racked upright where they started, shown and asleep, with the physics a replay
	/// switched off (TransformRecord) back on.
	/// </summary>
	public virtual void PinsResetFrame()
	{
		for (int i = 0; i < 10; i++)
		{
			Pins[i].SetActiveRecursively(true);
			Pins[i].transform.localPosition = StartPositions[i];
			Pins[i].transform.localRotation = StartRotations[i];
			Pins[i].renderer.enabled = true;
			Pins[i].rigidbody.isKinematic = false;
			Pins[i].rigidbody.useGravity = true;
			Pins[i].rigidbody.detectCollisions = true;
			Pins[i].rigidbody.Sleep();
			StoodAtStart[i] = true;
		}
	}

	/// <summary>
	/// The fallen pins are taken off the deck; the standing ones stay for the next ball.
	/// </summary>
	public virtual void PinsResetPlayer()
	{
		for (int i = 0; i < 10; i++)
		{
			StoodAtStart[i] = PinStanding(i);
			if (!StoodAtStart[i])
			{
				Pins[i].SetActiveRecursively(false);
			}
		}
	}
}
