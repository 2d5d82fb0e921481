/*
 * Extension helpers for FootballerPositions that convert to and from short codes such as "GK" and
 * sort positions into lines and flanks. They also give the positions a player may learn from each
 * one, and a display color. Single-position checks feed the line and flank predicates, which in
 * turn feed GetDirectionGroup and GetFlankGroup. The array helpers apply those per element. Sub,
 * Res and None fall outside every line and flank.
 */
using UnityEngine;

public static class FootballerPositionsExtensions
{
	
	/// <summary>
	/// These colors are static and writable, so reassigning one changes what GetColor returns for
	/// that whole group.
	/// </summary>
	public static Color ColorGk = new Color(0f, 0.6f, 1f);
	public static Color ColorBack = new Color(0f, 0.6f, 0.2f);
	public static Color ColorFront = new Color(0.9f, 0.6f, 0f);
	public static Color ColorStriker = new Color(0.9f, 0.2f, 0.2f);
	
	/// <summary>
	/// Matching is exact and case-sensitive. "LWB" gives Lwb, while "gk", null or any unknown code
	/// yields None.
	/// </summary>
	public static FootballerPositions GetFootballerPositionFromString(string s)
	{
		switch (s)
		{
		case "GK":
			return FootballerPositions.Gk;
		
		case "RB":
			return FootballerPositions.Rb;
			
		case "RWB":
			return FootballerPositions.Rwb;
		
		case "CB":
			return FootballerPositions.Cb;
			
		case "LB":
			return FootballerPositions.Lb;
			
		case "LWB":
			return FootballerPositions.Lwb;
			
		case "LM":
			return FootballerPositions.Lm;
			
		case "LW":
			return FootballerPositions.Lw;
			
		case "CM":
			return FootballerPositions.Cm;
			
		case "DM":
			return FootballerPositions.Dm;
			
		case "AM":
			return FootballerPositions.Am;
			
		case "RM":
			return FootballerPositions.Rm;
			
		case "RW":
			return FootballerPositions.Rw;
			
		case "ST":
			return FootballerPositions.St;
			
		case "SUB":
			return FootballerPositions.Sub;
		
		case "RES":
			return FootballerPositions.Res;
			
		default:
			return FootballerPositions.None;
		}
	}
	
	/// <summary>
	/// Inverse of GetFootballerPositionFromString for the sixteen codes. Any other value gives
	/// "None", which parses back to None.
	/// </summary>
	public static string GetString(this FootballerPositions p)
	{
		switch (p)
		{
		case FootballerPositions.Gk:
			return "GK";
		
		case FootballerPositions.Rb:
			return "RB";
			
		case FootballerPositions.Rwb:
			return "RWB";
		
		case FootballerPositions.Cb:
			return "CB";
			
		case FootballerPositions.Lb:
			return "LB";
			
		case FootballerPositions.Lwb:
			return "LWB";
			
		case FootballerPositions.Lm:
			return "LM";
			
		case FootballerPositions.Lw:
			return "LW";
			
		case FootballerPositions.Cm:
			return "CM";
			
		case FootballerPositions.Dm:
			return "DM";
			
		case FootballerPositions.Am:
			return "AM";
			
		case FootballerPositions.Rm:
			return "RM";
			
		case FootballerPositions.Rw:
			return "RW";
			
		case FootballerPositions.St:
			return "ST";
			
		case FootballerPositions.Sub:
			return "SUB";
		
		case FootballerPositions.Res:
			return "RES";
			
		default:
			return "None";
		}
	}
	
	#region isLocaly
	
	/// <summary>
	/// Single-value tests that the line and flank predicates below are built from.
	/// </summary>
	public static bool IsSt(this FootballerPositions p)
	{
		return (p == FootballerPositions.St);
	}
	
	public static bool IsLw(this FootballerPositions p)
	{
		return (p == FootballerPositions.Lw);
	}
	
	public static bool IsAm(this FootballerPositions p)
	{
		return (p == FootballerPositions.Am);
	}
	
	public static bool IsRw(this FootballerPositions p)
	{
		return (p == FootballerPositions.Rw);
	}
	
	public static bool IsLm(this FootballerPositions p)
	{
		return (p == FootballerPositions.Lm);
	}
	
	public static bool IsCm(this FootballerPositions p)
	{
		return (p == FootballerPositions.Cm);
	}
	
	public static bool IsRm(this FootballerPositions p)
	{
		return (p == FootballerPositions.Rm);
	}
	
	public static bool IsLwb(this FootballerPositions p)
	{
		return (p == FootballerPositions.Lwb);
	}
	
	public static bool IsDm(this FootballerPositions p)
	{
		return (p == FootballerPositions.Dm);
	}
	
	public static bool IsRwb(this FootballerPositions p)
	{
		return (p == FootballerPositions.Rwb);
	}
	
	
	public static bool IsLb(this FootballerPositions p)
	{
		return (p == FootballerPositions.Lb);
	}
	
	public static bool IsCb(this FootballerPositions p)
	{
		return (p == FootballerPositions.Cb);
	}
	
	public static bool IsRb(this FootballerPositions p)
	{
		return (p == FootballerPositions.Rb);
	}
	
	public static bool IsGk(this FootballerPositions p)
	{
		return (p == FootballerPositions.Gk);
	}
	
	public static bool IsNone(this FootballerPositions p)
	{
		return (p == FootballerPositions.None);
	}
	
	public static bool IsSub(this FootballerPositions p)
	{
		return (p == FootballerPositions.Sub);
	}
	
	public static bool IsRes(this FootballerPositions p)
	{
		return (p == FootballerPositions.Res);
	}
	
	/// <summary>
	/// True only for Sub and Res.
	/// </summary>
	public static bool IsNonFieldPosition(this FootballerPositions p)
	{
		return (p.IsSub() || p.IsRes());
	}
	
	/// <summary>
	/// True for every position other than Sub, Res and None.
	/// </summary>
	public static bool IsFieldPos(this FootballerPositions p)
	{
		return (!p.IsNonFieldPosition() && !p.IsNone());
	}
	
	/// <summary>
	/// Equivalent to IsGk, and used as the first check in both GetDirectionGroup and GetFlankGroup.
	/// </summary>
	public static bool IsGoalkeeperLine(this FootballerPositions p)
	{
		return (p.IsGk());
	}
	
	public static bool IsDefendersLine(this FootballerPositions p)
	{
		// Rwb and Lwb count as defenders here.
		return (p.IsLb() || p.IsCb() || p.IsRb() || p.IsRwb() || p.IsLwb());
	}
	
	public static bool IsMiddlesLine(this FootballerPositions p)
	{
		// Lw, Rw and Am count as midfield, so only St is in the attacking line.
		return (p.IsLm() || p.IsCm() || p.IsRm() || p.IsDm() || p.IsLw() || p.IsAm() || p.IsRw());
	}
	
	public static bool IsAttackersLine(this FootballerPositions p)
	{
		return (p.IsSt());
	}
	
	/// <summary>
	/// Lb, Lwb, Lm and Lw form the left flank, mirrored by IsRightLine.
	/// </summary>
	public static bool IsLeftLine(this FootballerPositions p)
	{
		return (p.IsLb() || p.IsLwb() || p.IsLm() || p.IsLw());
	}
	
	public static bool IsCenterLine(this FootballerPositions p)
	{
		// Gk is in no flank predicate, and GetFlankGroup handles it separately.
		return (p.IsCb() || p.IsDm() || p.IsCm() || p.IsAm() || p.IsSt());
	}
	
	public static bool IsRightLine(this FootballerPositions p)
	{
		// Left, center and right together cover every field position except Gk.
		return (p.IsRb() || p.IsRwb() || p.IsRm() || p.IsRw());
	}
	
	#endregion
	
	#region PositionSwitch
	
	public static FootballerPositions[] AvailablePositionsToLearn(this FootballerPositions p)
	{
		// Every pair is listed in both directions: Lm offers Lwb and Lwb offers Lm. Gk, Sub, Res
		// and None get an empty array, and each call allocates a new array.
		switch (p)
		{
		case FootballerPositions.St:
			return new FootballerPositions[] { FootballerPositions.Rw, FootballerPositions.Lw, FootballerPositions.Am };
		
		case FootballerPositions.Lw:
			return new FootballerPositions[] { FootballerPositions.St, FootballerPositions.Lm };
			
		case FootballerPositions.Am:
			return new FootballerPositions[] { FootballerPositions.St, FootballerPositions.Cm };
			
		case FootballerPositions.Rw:
			return new FootballerPositions[] { FootballerPositions.St, FootballerPositions.Rm };
			
		case FootballerPositions.Lm:
			return new FootballerPositions[] { FootballerPositions.Lw, FootballerPositions.Cm, FootballerPositions.Rm, FootballerPositions.Lwb };
		
		case FootballerPositions.Cm:
			return new FootballerPositions[] { FootballerPositions.Am, FootballerPositions.Lm, FootballerPositions.Rm, FootballerPositions.Dm };
		
		case FootballerPositions.Rm:
			return new FootballerPositions[] { FootballerPositions.Rw, FootballerPositions.Cm, FootballerPositions.Lm, FootballerPositions.Rwb };
		
		case FootballerPositions.Lwb:
			return new FootballerPositions[] { FootballerPositions.Lm, FootballerPositions.Lb };
		
		case FootballerPositions.Dm:
			return new FootballerPositions[] { FootballerPositions.Cm, FootballerPositions.Cb };
		
		case FootballerPositions.Rwb:
			return new FootballerPositions[] { FootballerPositions.Rm, FootballerPositions.Rb };
		
		case FootballerPositions.Lb:
			return new FootballerPositions[] { FootballerPositions.Lwb, FootballerPositions.Cb, FootballerPositions.Rb };
		
		case FootballerPositions.Cb:
			return new FootballerPositions[] { FootballerPositions.Dm, FootballerPositions.Lb, FootballerPositions.Rb };
		
		case FootballerPositions.Rb:
			return new FootballerPositions[] { FootballerPositions.Rwb, FootballerPositions.Cb, FootballerPositions.Lb };
		
		default:
			return new FootballerPositions[] { };
		}
	}
	
	#endregion
	
	#region Groups
	
	public static FootballerGroups GetDirectionGroup(this FootballerPositions p)
	{
		// The line sets do not overlap, so the order of these checks does not change the result.
		if (p.IsGoalkeeperLine())
		{
			return FootballerGroups.Gk;
		}
		
		if (p.IsDefendersLine())
		{
			return FootballerGroups.Defenders;
		}
		
		if (p.IsMiddlesLine())
		{
			return FootballerGroups.Midfielders;
		}
		
		if (p.IsAttackersLine())
		{
			return FootballerGroups.Attackers;
		}
		
		// Sub, Res, None and any other value land here.
		return FootballerGroups.None;
	}
	
	public static FootballerGroups GetFlankGroup(this FootballerPositions p)
	{
		// Gk is tested first because IsCenterLine excludes it, and it is grouped as Center.
		if (p.IsGoalkeeperLine())
		{
			return FootballerGroups.Center;
		}
		
		if (p.IsLeftLine())
		{
			return FootballerGroups.Left;
		}
		
		if (p.IsCenterLine())
		{
			return FootballerGroups.Center;
		}
		
		if (p.IsRightLine())
		{
			return FootballerGroups.Right;
		}
		
		// Reached only by Sub, Res, None or other values outside the flank sets.
		return FootballerGroups.None;
	}
	
	public static FootballerGroups[] GetGroups(this FootballerPositions p)
	{
		// Direction comes first and flank second, so Lw gives [Midfielders, Left], Gk gives [Gk,
		// Center] and Sub gives [None, None].
		return new FootballerGroups[] {
			p.GetDirectionGroup(), p.GetFlankGroup()
		};
	}
	
	/// <summary>
	/// Result is parallel to positions, same length and order; an empty input gives an empty array.
	/// </summary>
	public static FootballerGroups[] GetFlankGroups(this FootballerPositions[] positions)
	{
		var groups = new FootballerGroups[positions.Length];
		for (var i = 0; i < positions.Length; ++i)
		{
			groups[i] = positions[i].GetFlankGroup();
		}
		return groups;
	}
	
	public static FootballerGroups[] GetDirectionGroups(this FootballerPositions[] positions)
	{
		// Same shape as GetFlankGroups, mapping each element through GetDirectionGroup, and a null
		// array throws.
		var groups = new FootballerGroups[positions.Length];
		for (var i = 0; i < positions.Length; ++i)
		{
			groups[i] = positions[i].GetDirectionGroup();
		}
		return groups;
	}
	
	#endregion
	
	#region GetColor
	
	public static Color GetColor(this FootballerPositions p)
	{
		// Colors follow the direction lines, so Rwb is a defender and gets ColorBack, while Lw is
		// midfield and gets ColorFront.
		switch (p)
		{
		case FootballerPositions.Gk:
			return ColorGk;
			
		case FootballerPositions.Rb:
		case FootballerPositions.Rwb:
		case FootballerPositions.Cb:
		case FootballerPositions.Lb:
		case FootballerPositions.Lwb:
			return ColorBack;
			
		case FootballerPositions.Lm:
		case FootballerPositions.Lw:
		case FootballerPositions.Cm:
		case FootballerPositions.Dm:
		case FootballerPositions.Am:
		case FootballerPositions.Rm:
		case FootballerPositions.Rw:
			return ColorFront;
			
		case FootballerPositions.St:
			return ColorStriker;
		
		// Only Sub is gray, and Res and None fall through to black.
		case FootballerPositions.Sub:
			return Color.gray;
			
		default:
			return Color.black;
		}
	}
	
	#endregion
}
