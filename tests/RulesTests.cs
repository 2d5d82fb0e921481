// The formation and position rules the line-up, tactics and learning screens rest on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void EverySchemePlacesElevenWithTheGoalkeeperFirstAndOneSpotEach()
	{
		// Count follows the last scheme, so the loop covers every real scheme.
		for (TacticScheme s = TacticScheme.Scheme541; s < TacticScheme.Count; s++)
		{
			FootballerPositions[] positions = s.GetPositions();
			Assert.Equal(11, positions.Length);
			Assert.Equal(FootballerPositions.Gk, positions[0]);
			Assert.Equal(1, positions.Count(p => p == FootballerPositions.Gk));
			Assert.Equal(positions.Length, s.GetCoordinates().Length);
			// Removing the 6-character "Scheme" prefix gives the digits, matching the display text
			// "5 - 4 - 1" without its separators.
			Assert.Equal(s.ToString().Substring(6), s.GetString().Replace(" - ", ""));
		}
		Assert.Equal("none", TacticScheme.None.GetString());
	}

	[Fact]
	public void PositionNamesReadBackAndOnlyFieldPositionsCanBeLearnt()
	{
		foreach (FootballerPositions p in Enum.GetValues(typeof(FootballerPositions)))
		{
			// Bench positions have nothing to learn. The goalkeeper is a field position but is not
			// required to have any.
			if (!p.IsFieldPos()) { Assert.Empty(p.AvailablePositionsToLearn()); continue; }
			Assert.Equal(p, FootballerPositionsExtensions.GetFootballerPositionFromString(p.GetString()));
			if (p != FootballerPositions.Gk) Assert.NotEmpty(p.AvailablePositionsToLearn());
		}
		// The name lookup is case-sensitive: "gk" gives None.
		Assert.Equal(FootballerPositions.None, FootballerPositionsExtensions.GetFootballerPositionFromString("gk"));
	}

	[Fact]
	public void EverySchemeSlotLiesOnItsRolesFlankAndLinesRunFromGoalToAttack()
	{
		for (TacticScheme s = TacticScheme.Scheme541; s < TacticScheme.Count; s++)
		{
			var slots = s.GetPositions().Zip(s.GetCoordinates(), (p, v) => (p, v)).ToArray();
			foreach (var (p, v) in slots)
				Assert.True(p.GetFlankGroup() == FootballerGroups.Left ? v.y > 0 : p.GetFlankGroup() == FootballerGroups.Right ? v.y < 0 : true, s + " " + p);
			float[] line(FootballerGroups g) => slots.Where(x => x.p.GetDirectionGroup() == g).Select(x => x.v.x).ToArray();
			// x grows from the goal towards attack, and no two lines overlap.
			Assert.True(line(FootballerGroups.Gk).Max() < line(FootballerGroups.Defenders).Min(), s.ToString());
			Assert.True(line(FootballerGroups.Defenders).Max() < line(FootballerGroups.Midfielders).Min(), s.ToString());
			Assert.True(line(FootballerGroups.Midfielders).Max() < line(FootballerGroups.Attackers).Min(), s.ToString());
		}
	}

	[Fact]
	public void FieldPositionsHaveOneLineAndFlankAndTheLinesColourWhileBenchPositionsHaveNone()
	{
		Color[] colours = { FootballerPositionsExtensions.ColorGk, FootballerPositionsExtensions.ColorBack, FootballerPositionsExtensions.ColorFront, FootballerPositionsExtensions.ColorStriker };
		foreach (FootballerPositions p in Enum.GetValues(typeof(FootballerPositions)))
		{
			FootballerGroups[] groups = p.GetGroups();
			if (p.IsFieldPos())
			{
				Assert.InRange(groups[0], FootballerGroups.Gk, FootballerGroups.Attackers);
				Assert.InRange(groups[1], FootballerGroups.Left, FootballerGroups.Right);
				// Colours are indexed by the line's offset from Gk, so the line groups must follow
				// Gk in the order of the array.
				Assert.Equal(colours[groups[0] - FootballerGroups.Gk], p.GetColor());
			}
			else
			{
				Assert.Equal(new[] { FootballerGroups.None, FootballerGroups.None }, groups);
				// Sub is grey, and every other bench position is black.
				Assert.Equal(p == FootballerPositions.Sub ? Color.gray : Color.black, p.GetColor());
			}
		}
	}
}
