/// <summary>
/// Maps each TacticScheme formation to three views: a dashed label for display, the ordered
/// positions of its eleven players, and their coordinates on a normalised pitch. GetPositions and
/// GetCoordinates cover the same 17 schemes in the same player order, so index i of one array
/// describes the same player as index i of the other, with the goalkeeper at index 0 in every
/// listed scheme. Any other value yields "none" from GetString and null from the other two, so
/// callers must check for null before indexing.
/// </summary>
public static class TacticExt
{
	/// <summary>
	/// Builds the label by splitting the scheme's digits with " - ", e.g. Scheme4312 gives "4 - 3 -
	/// 1 - 2"; in every case the numbers count outfield players per line from defence forward and
	/// add up to 10.
	/// </summary>
	public static string GetString (this TacticScheme tactic)
	{
		switch (tactic) {
		case TacticScheme.Scheme3412:
			return "3 - 4 - 1 - 2";
		case TacticScheme.Scheme3421:
			return "3 - 4 - 2 - 1";
		case TacticScheme.Scheme343:
			return "3 - 4 - 3";
		case TacticScheme.Scheme3511:
			return "3 - 5 - 1 - 1";
		case TacticScheme.Scheme352:
			return "3 - 5 - 2";
		case TacticScheme.Scheme4132:
			return "4 - 1 - 3 - 2";
		case TacticScheme.Scheme4141:
			return "4 - 1 - 4 - 1";
		case TacticScheme.Scheme424:
			return "4 - 2 - 4";
		case TacticScheme.Scheme4312:
			return "4 - 3 - 1 - 2";
		case TacticScheme.Scheme433:
			return "4 - 3 - 3";
		case TacticScheme.Scheme4411:
			return "4 - 4 - 1 - 1";
		case TacticScheme.Scheme442:
			return "4 - 4 - 2";
		case TacticScheme.Scheme451:
			return "4 - 5 - 1";
		case TacticScheme.Scheme5212:
			return "5 - 2 - 1 - 2";
		case TacticScheme.Scheme5221:
			return "5 - 2 - 2 - 1";
		case TacticScheme.Scheme532:
			return "5 - 3 - 2";
		case TacticScheme.Scheme541:
			return "5 - 4 - 1";
		// Values outside the 17 cases, including an integer cast to the enum, get the literal
		// "none" rather than null, so the result can be shown directly.
		default:
			return "none";
		}
	}
		
	/// <summary>
	/// Returns a new 11-element array on each call, goalkeeper first, then the defensive line, then
	/// midfield, forwards last; callers may change it without affecting later calls, and its order
	/// matches GetCoordinates index for index.
	/// </summary>
	public static FootballerPositions[] GetPositions(this TacticScheme tactic)
	{
		switch (tactic) {
		// Five at the back as Lb, three Cb, Rb, then two Dm between the wide midfielders and a
		// lone St, matching the 5 - 4 - 1 label.
		case TacticScheme.Scheme541:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Lb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Rb, FootballerPositions.Lm, FootballerPositions.Dm, FootballerPositions.Dm, FootballerPositions.Rm, FootballerPositions.St };

		// The wide midfielders are listed before the single Cm, so index 8 is Cm rather than a
		// wide player; GetCoordinates follows the same order.
		case TacticScheme.Scheme532:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Lb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Rb, FootballerPositions.Lm, FootballerPositions.Rm, FootballerPositions.Cm, FootballerPositions.St, FootballerPositions.St };

		// The back five here uses wing-backs, Lwb and Rwb, instead of full-backs, and the front
		// three are two wingers and one St.
		case TacticScheme.Scheme5221:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Lwb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Rwb, FootballerPositions.Cm, FootballerPositions.Cm, FootballerPositions.Lw, FootballerPositions.Rw, FootballerPositions.St };

		// Same back five as Scheme5221, with an Am behind two strikers instead of wingers.
		case TacticScheme.Scheme5212:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Lwb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Rwb, FootballerPositions.Cm, FootballerPositions.Cm, FootballerPositions.Am, FootballerPositions.St, FootballerPositions.St }; 

		// Back-three schemes have no full-backs: indices 1 to 3 are all Cb, and this midfield five
		// runs Lm, three Cm, Rm.
		case TacticScheme.Scheme3511:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Lm, FootballerPositions.Cm, FootballerPositions.Cm, FootballerPositions.Cm, FootballerPositions.Rm, FootballerPositions.Am, FootballerPositions.St };

		case TacticScheme.Scheme352:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Lm, FootballerPositions.Cm, FootballerPositions.Cm, FootballerPositions.Cm, FootballerPositions.Rm, FootballerPositions.St, FootballerPositions.St };

		case TacticScheme.Scheme343:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Lm, FootballerPositions.Cm, FootballerPositions.Cm, FootballerPositions.Rm, FootballerPositions.Lw, FootballerPositions.Rw, FootballerPositions.St };

		case TacticScheme.Scheme3421:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Lm, FootballerPositions.Cm, FootballerPositions.Cm, FootballerPositions.Rm, FootballerPositions.Am, FootballerPositions.Am, FootballerPositions.St };

		// Unlike the other back-three schemes, this defence is Lb, Cb, Rb, so a search for Cb
		// finds only one player here.
		case TacticScheme.Scheme3412:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Lb, FootballerPositions.Cb, FootballerPositions.Rb, FootballerPositions.Lm, FootballerPositions.Cm, FootballerPositions.Cm, FootballerPositions.Rm, FootballerPositions.Am, FootballerPositions.St, FootballerPositions.St };

		case TacticScheme.Scheme451:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Lb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Rb, FootballerPositions.Lm, FootballerPositions.Cm, FootballerPositions.Cm, FootballerPositions.Cm, FootballerPositions.Rm, FootballerPositions.St };

		case TacticScheme.Scheme4411:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Lb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Rb, FootballerPositions.Lm, FootballerPositions.Cm, FootballerPositions.Cm, FootballerPositions.Rm, FootballerPositions.Am, FootballerPositions.St };

		case TacticScheme.Scheme442:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Lb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Rb, FootballerPositions.Lm, FootballerPositions.Cm, FootballerPositions.Cm, FootballerPositions.Rm, FootballerPositions.St, FootballerPositions.St };

		// The three forwards are two Am and one St rather than wingers, even though GetCoordinates
		// places both Am slots on the flanks.
		case TacticScheme.Scheme433:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Lb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Rb, FootballerPositions.Lm, FootballerPositions.Cm, FootballerPositions.Rm, FootballerPositions.Am, FootballerPositions.Am, FootballerPositions.St };

		case TacticScheme.Scheme4312:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Lb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Rb, FootballerPositions.Lm, FootballerPositions.Dm, FootballerPositions.Rm, FootballerPositions.Am, FootballerPositions.St, FootballerPositions.St };

		case TacticScheme.Scheme424:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Lb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Rb, FootballerPositions.Cm, FootballerPositions.Cm, FootballerPositions.Lw, FootballerPositions.Rw, FootballerPositions.St, FootballerPositions.St };

		// Dm comes before Lm here, so the midfield order differs from Scheme4411; code that picks
		// players by index must follow each scheme's own order.
		case TacticScheme.Scheme4141:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Lb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Rb, FootballerPositions.Dm, FootballerPositions.Lm, FootballerPositions.Cm, FootballerPositions.Cm, FootballerPositions.Rm, FootballerPositions.St };

		case TacticScheme.Scheme4132:
			return new FootballerPositions[]
		{ FootballerPositions.Gk, FootballerPositions.Lb, FootballerPositions.Cb, FootballerPositions.Cb, FootballerPositions.Rb, FootballerPositions.Dm, FootballerPositions.Lm, FootballerPositions.Cm, FootballerPositions.Rm, FootballerPositions.St, FootballerPositions.St };

		// Unlisted schemes return null, not an empty array.
		default:
			return null;

		}
	}
		
	/// <summary>
	/// Coordinates are normalised: x runs from -0.9 for the goalkeeper to 0.7 for the most advanced
	/// players, and y from 0.8 on the side of left-hand positions to -0.8 on the right, with 0 down
	/// the middle. Each call returns a new array aligned by index with GetPositions.
	/// </summary>
	public static UnityEngine.Vector2[] GetCoordinates(this TacticScheme tactic)
	{
		switch (tactic) {
		// Example: index 1 is Lb at (-0.5, 0.8) and index 5 is Rb at (-0.5, -0.8), so the
		// full-backs stand 0.1 ahead of the centre-backs at x -0.6; the two Dm sit at x 0, just
		// behind the wide midfielders at 0.1.
		case TacticScheme.Scheme541:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.5f, 0.8f),
			new UnityEngine.Vector2(-0.6f, 0.4f),
			new UnityEngine.Vector2(-0.6f, 0),
			new UnityEngine.Vector2(-0.6f, -0.4f),
			new UnityEngine.Vector2(-0.5f, -0.8f),
			new UnityEngine.Vector2(0.1f, 0.8f),
			new UnityEngine.Vector2(0, 0.4f),
			new UnityEngine.Vector2(0, -0.4f),
			new UnityEngine.Vector2(0.1f, -0.8f),
			new UnityEngine.Vector2(0.7f, 0)
		};

		// The Cm at index 8 is placed at (0.1, 0), just ahead of the wide midfielders at x 0, and
		// the two strikers split to y 0.6 and -0.6.
		case TacticScheme.Scheme532:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.5f, 0.8f),
			new UnityEngine.Vector2(-0.6f, 0.4f),
			new UnityEngine.Vector2(-0.6f, 0),
			new UnityEngine.Vector2(-0.6f, -0.4f),
			new UnityEngine.Vector2(-0.5f, -0.8f),
			new UnityEngine.Vector2(0, 0.8f),
			new UnityEngine.Vector2(0, -0.8f),
			new UnityEngine.Vector2(0.1f, 0f),
			new UnityEngine.Vector2(0.7f, 0.6f),
			new UnityEngine.Vector2(0.7f, -0.6f)
		};

		// Wingers at indices 8 and 9 sit at (0.3, ±0.8), between the central pair at x 0 and the
		// St at 0.7.
		case TacticScheme.Scheme5221:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.5f, 0.8f),
			new UnityEngine.Vector2(-0.6f, 0.4f),
			new UnityEngine.Vector2(-0.6f, 0),
			new UnityEngine.Vector2(-0.6f, -0.4f),
			new UnityEngine.Vector2(-0.5f, -0.8f),
			new UnityEngine.Vector2(0, 0.6f),
			new UnityEngine.Vector2(0, -0.6f),
			new UnityEngine.Vector2(0.3f, 0.8f),
			new UnityEngine.Vector2(0.3f, -0.8f),
			new UnityEngine.Vector2(0.7f, 0f)
		};

		// This back five stands 0.1 higher (x -0.5 and -0.4) than in Scheme541, Scheme532 and
		// Scheme5221, and the Am sits at (0.3, 0) behind the split strikers.
		case TacticScheme.Scheme5212:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.4f, 0.8f),
			new UnityEngine.Vector2(-0.5f, 0.4f),
			new UnityEngine.Vector2(-0.5f, 0),
			new UnityEngine.Vector2(-0.5f, -0.4f),
			new UnityEngine.Vector2(-0.4f, -0.8f),
			new UnityEngine.Vector2(0, 0.6f),
			new UnityEngine.Vector2(0, -0.6f),
			new UnityEngine.Vector2(0.3f, -0f),
			new UnityEngine.Vector2(0.7f, 0.6f),
			new UnityEngine.Vector2(0.7f, -0.6f)
		};

		// The central midfielders zigzag, at x -0.1 for y ±0.4 and x 0.1 for y 0, with the Am at
		// (0.4, 0) directly behind the St at (0.7, 0).
		case TacticScheme.Scheme3511:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.6f, 0.4f),
			new UnityEngine.Vector2(-0.6f, 0),
			new UnityEngine.Vector2(-0.6f, -0.4f),
			new UnityEngine.Vector2(0.1f, 0.8f),
			new UnityEngine.Vector2(-0.1f, 0.4f),
			new UnityEngine.Vector2(0.1f, 0),
			new UnityEngine.Vector2(-0.1f, -0.4f),
			new UnityEngine.Vector2(0.1f, -0.8f),
			new UnityEngine.Vector2(0.4f, 0f),
			new UnityEngine.Vector2(0.7f, 0)
		};

		// The wide midfielders are pushed up to x 0.4 while the middle Cm drops to -0.3, so the
		// midfield five form a V.
		case TacticScheme.Scheme352:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.6f, 0.4f),
			new UnityEngine.Vector2(-0.6f, 0),
			new UnityEngine.Vector2(-0.6f, -0.4f),
			new UnityEngine.Vector2(0.4f, 0.8f),
			new UnityEngine.Vector2(-0.1f, 0.4f),
			new UnityEngine.Vector2(-0.3f, 0),
			new UnityEngine.Vector2(-0.1f, -0.4f),
			new UnityEngine.Vector2(0.4f, -0.8f),
			new UnityEngine.Vector2(0.7f, 0.6f),
			new UnityEngine.Vector2(0.7f, -0.6f)
		};

		// The wingers at indices 8 and 9 share y ±0.8 with Lm and Rm but stand 0.3 further
		// forward, at x 0.4.
		case TacticScheme.Scheme343:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.6f, 0.4f),
			new UnityEngine.Vector2(-0.6f, 0),
			new UnityEngine.Vector2(-0.6f, -0.4f),
			new UnityEngine.Vector2(0.1f, 0.8f),
			new UnityEngine.Vector2(-0.1f, 0.3f),
			new UnityEngine.Vector2(-0.1f, -0.3f),
			new UnityEngine.Vector2(0.1f, -0.8f),
			new UnityEngine.Vector2(0.4f, 0.8f),
			new UnityEngine.Vector2(0.4f, -0.8f),
			new UnityEngine.Vector2(0.7f, 0f)
		};

		// The two Am sit at (0.5, 0.1) and (0.5, -0.1), almost side by side just behind the St at
		// (0.7, 0).
		case TacticScheme.Scheme3421:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.6f, 0.4f),
			new UnityEngine.Vector2(-0.6f, 0),
			new UnityEngine.Vector2(-0.6f, -0.4f),
			new UnityEngine.Vector2(0.2f, 0.8f),
			new UnityEngine.Vector2(-0.1f, 0.3f),
			new UnityEngine.Vector2(-0.1f, -0.3f),
			new UnityEngine.Vector2(0.2f, -0.8f),
			new UnityEngine.Vector2(0.5f, 0.1f),
			new UnityEngine.Vector2(0.5f, -0.1f),
			new UnityEngine.Vector2(0.7f, 0f)
		};

		// Same midfield four as Scheme3421; the single Am moves to (0.5, 0) and the strikers split
		// to y ±0.6.
		case TacticScheme.Scheme3412:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.6f, 0.4f),
			new UnityEngine.Vector2(-0.6f, 0),
			new UnityEngine.Vector2(-0.6f, -0.4f),
			new UnityEngine.Vector2(0.2f, 0.8f),
			new UnityEngine.Vector2(-0.1f, 0.3f),
			new UnityEngine.Vector2(-0.1f, -0.3f),
			new UnityEngine.Vector2(0.2f, -0.8f),
			new UnityEngine.Vector2(0.5f, 0f),
			new UnityEngine.Vector2(0.7f, 0.6f),
			new UnityEngine.Vector2(0.7f, -0.6f)
		};

		// Back-four schemes place the centre-backs at (-0.6, ±0.2) and the full-backs at (-0.5,
		// ±0.8); in this one the wide midfielders drop back to x -0.3.
		case TacticScheme.Scheme451:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.5f, 0.8f),
			new UnityEngine.Vector2(-0.6f, 0.2f),
			new UnityEngine.Vector2(-0.6f, -0.2f),
			new UnityEngine.Vector2(-0.5f, -0.8f),
			new UnityEngine.Vector2(-0.3f, 0.8f),
			new UnityEngine.Vector2(-0.1f, 0.4f),
			new UnityEngine.Vector2(-0.1f, 0),
			new UnityEngine.Vector2(-0.1f, -0.4f),
			new UnityEngine.Vector2(-0.3f, -0.8f),
			new UnityEngine.Vector2(0.7f, 0)
		};

		// The wide midfielders at x 0.1 stand ahead of the central pair at -0.2, and the Am at
		// (0.4, 0) fills the gap behind the lone St.
		case TacticScheme.Scheme4411:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.5f, 0.8f),
			new UnityEngine.Vector2(-0.6f, 0.2f),
			new UnityEngine.Vector2(-0.6f, -0.2f),
			new UnityEngine.Vector2(-0.5f, -0.8f),
			new UnityEngine.Vector2(0.1f, 0.8f),
			new UnityEngine.Vector2(-0.2f, 0.4f),
			new UnityEngine.Vector2(-0.2f, -0.4f),
			new UnityEngine.Vector2(0.1f, -0.8f),
			new UnityEngine.Vector2(0.4f, 0f),
			new UnityEngine.Vector2(0.7f, 0)
		};

		// Same back four and midfield as Scheme4411, with the Am replaced by a second striker at y
		// -0.6.
		case TacticScheme.Scheme442:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.5f, 0.8f),
			new UnityEngine.Vector2(-0.6f, 0.2f),
			new UnityEngine.Vector2(-0.6f, -0.2f),
			new UnityEngine.Vector2(-0.5f, -0.8f),
			new UnityEngine.Vector2(0.1f, 0.8f),
			new UnityEngine.Vector2(-0.2f, 0.4f),
			new UnityEngine.Vector2(-0.2f, -0.4f),
			new UnityEngine.Vector2(0.1f, -0.8f),
			new UnityEngine.Vector2(0.7f, 0.6f),
			new UnityEngine.Vector2(0.7f, -0.6f)
		};

		// The Am slots at (0.5, ±0.8) act as wide forwards around the central St at (0.7, 0),
		// while the midfield three stand in a flat line at x 0.
		case TacticScheme.Scheme433:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.5f, 0.8f),
			new UnityEngine.Vector2(-0.6f, 0.2f),
			new UnityEngine.Vector2(-0.6f, -0.2f),
			new UnityEngine.Vector2(-0.5f, -0.8f),
			new UnityEngine.Vector2(0, 0.7f),
			new UnityEngine.Vector2(0, 0f),
			new UnityEngine.Vector2(0, -0.7f),
			new UnityEngine.Vector2(0.5f, 0.8f),
			new UnityEngine.Vector2(0.5f, -0.8f),
			new UnityEngine.Vector2(0.7f, 0)
		}; 

		// The Dm at index 6 sits at (-0.3, 0), behind Lm and Rm at x 0 and y ±0.7, and the Am at
		// (0.5, 0) supports the two strikers.
		case TacticScheme.Scheme4312:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.5f, 0.8f),
			new UnityEngine.Vector2(-0.6f, 0.2f),
			new UnityEngine.Vector2(-0.6f, -0.2f),
			new UnityEngine.Vector2(-0.5f, -0.8f),
			new UnityEngine.Vector2(0f, 0.7f),
			new UnityEngine.Vector2(-0.3f, 0f),
			new UnityEngine.Vector2(0f, -0.7f),
			new UnityEngine.Vector2(0.5f, 0f),
			new UnityEngine.Vector2(0.7f, 0.6f),
			new UnityEngine.Vector2(0.7f, -0.6f)
		}; 

		// Only two midfielders, at (0, ±0.4); the four forwards are wingers at (0.5, ±0.8) and
		// strikers at (0.7, ±0.6).
		case TacticScheme.Scheme424:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.5f, 0.8f),
			new UnityEngine.Vector2(-0.6f, 0.2f),
			new UnityEngine.Vector2(-0.6f, -0.2f),
			new UnityEngine.Vector2(-0.5f, -0.8f),
			new UnityEngine.Vector2(0, 0.4f),
			new UnityEngine.Vector2(0, -0.4f),
			new UnityEngine.Vector2(0.5f, 0.8f),
			new UnityEngine.Vector2(0.5f, -0.8f),
			new UnityEngine.Vector2(0.7f, 0.6f),
			new UnityEngine.Vector2(0.7f, -0.6f)
		};

		// The Dm at index 5, at (-0.3, 0), screens the back four; the other four midfielders form
		// a shallow arc with the wide men 0.2 ahead of the centre.
		case TacticScheme.Scheme4141:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.5f, 0.8f),
			new UnityEngine.Vector2(-0.6f, 0.2f),
			new UnityEngine.Vector2(-0.6f, -0.2f),
			new UnityEngine.Vector2(-0.5f, -0.8f),
			new UnityEngine.Vector2(-0.3f, -0f),
			new UnityEngine.Vector2(0.1f, 0.8f),
			new UnityEngine.Vector2(-0.1f, 0.2f),
			new UnityEngine.Vector2(-0.1f, -0.2f),
			new UnityEngine.Vector2(0.1f, -0.8f),
			new UnityEngine.Vector2(0.7f, 0)
		};
		// The Dm at (-0.2, 0) is followed by a diamond: Lm and Rm at (0.2, ±0.4) and the Cm ahead
		// of them at (0.4, 0).
		case TacticScheme.Scheme4132:
			return new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(-0.9f, 0),
			new UnityEngine.Vector2(-0.5f, 0.8f),
			new UnityEngine.Vector2(-0.6f, 0.2f),
			new UnityEngine.Vector2(-0.6f, -0.2f),
			new UnityEngine.Vector2(-0.5f, -0.8f),
			new UnityEngine.Vector2(-0.2f, -0f),
			new UnityEngine.Vector2(0.2f, 0.4f),
			new UnityEngine.Vector2(0.4f, 0f),
			new UnityEngine.Vector2(0.2f, -0.4f),
			new UnityEngine.Vector2(0.7f, 0.6f),
			new UnityEngine.Vector2(0.7f, -0.6f)
		};

		// Unlisted schemes return null here too, matching GetPositions.
		default:
			return null;
		}
	}
}
