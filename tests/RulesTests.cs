// The formation and position rules the line-up, tactics and learning screens rest on.
using System;
using System.Linq;
using Xunit;

public class RulesTests
{
	[Fact]
	public void EverySchemePlacesElevenWithTheGoalkeeperFirstAndOneSpotEach()
	{
		for (TacticScheme s = TacticScheme.Scheme541; s < TacticScheme.Count; s++)
		{
			FootballerPositions[] positions = s.GetPositions();
			Assert.Equal(11, positions.Length);
			Assert.Equal(FootballerPositions.Gk, positions[0]);
			Assert.Equal(1, positions.Count(p => p == FootballerPositions.Gk));
			Assert.Equal(positions.Length, s.GetCoordinates().Length);
			Assert.Equal(s.ToString().Substring(6), s.GetString().Replace(" - ", ""));
		}
		Assert.Equal("none", TacticScheme.None.GetString());
	}

	[Fact]
	public void PositionNamesReadBackAndOnlyFieldPositionsCanBeLearnt()
	{
		foreach (FootballerPositions p in Enum.GetValues(typeof(FootballerPositions)))
		{
			if (!p.IsFieldPos()) { Assert.Empty(p.AvailablePositionsToLearn()); continue; }
			Assert.Equal(p, FootballerPositionsExtensions.GetFootballerPositionFromString(p.GetString()));
			if (p != FootballerPositions.Gk) Assert.NotEmpty(p.AvailablePositionsToLearn());
		}
		Assert.Equal(FootballerPositions.None, FootballerPositionsExtensions.GetFootballerPositionFromString("gk"));
	}
}
