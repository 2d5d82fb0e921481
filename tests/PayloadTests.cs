// The payload readers the jobs rest on (a club read by DataClub, the wire helpers) and the routing of a server reply.
using System;
using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

public class PayloadTests
{
	[Fact]
	public void TheClubPayloadFillsSquadStaffKitsLogoAndBuildings()
	{
		GameHost host = Support.InGame();
		DataClub club = FootballManager.ClubCurrent;
		ISFSObject world = GameServer.Server.Instance.World.Club(club.Id);

		Assert.Equal(world.GetSFSArray("footballers").Count, club.Footballers.Count);
		ISFSObject f = world.GetSFSArray("footballers").GetSFSObject(0);
		Assert.Equal(f.GetUtfString("namelast"), DataFootballer.All[f.GetLong("id")].NameLast);

		ISFSArray staff = world.GetSFSArray("staff");
		Assert.Equal(staff.Count, club.allPersonal.Count);
		// The staff entry whose type the client maps to Doctor.
		ISFSObject doctor = Enumerable.Range(0, staff.Count).Select(staff.GetSFSObject).First(s => s.GetByte("stafftype") == 7);
		// The client keys allPersonal by the server's staffid.
		Personal p = club.allPersonal[(int)doctor.GetLong("staffid")];
		Assert.Equal(PersonalPositions.Doctor, p.type);
		Assert.Equal(doctor.GetUtfString("firstname") + " " + doctor.GetUtfString("lastname"), p.name);

		ISFSObject home = Enumerable.Range(0, world.GetSFSArray("shirts").Count).Select(world.GetSFSArray("shirts").GetSFSObject)
			.First(s => s.GetInt("id") == world.GetInt("shirthome"));
		Assert.Equal(home.GetUtfString("color1"), NGUIText.EncodeColor(club.shirtHome.color1));
		Assert.Equal(world.GetInt("logo"), club.LogoId);
		// The club's current logo is the allMyLogos entry at LogoId.
		Assert.Equal(club.logo, club.allMyLogos[club.LogoId]);
		Assert.Equal(world.GetSFSObject("infrastructure").GetInt("stadiumlevel"), DataClub.infrastructure.stadiumLevel);
		Assert.Equal(world.GetSFSObject("infrastructure").GetUtfString("name"), DataClub.infrastructure.name);
	}

	[Fact]
	public void WireHelpersReadBackWhatWasPutAndRegisterIndexedObjects()
	{
		SFSObject o = new SFSObject();
		DateTime when = new DateTime(2026, 5, 1, 12, 30, 0, DateTimeKind.Utc);
		o.PutDateTime("date", when);
		o.PutEnum("country", Countries.Russia);
		o.PutLong("updatetime", 90000);
		Assert.Equal(when, o.GetDateTime("date"));
		// The DateTime round trip keeps the Utc kind as well as the value.
		Assert.Equal(DateTimeKind.Utc, o.GetDateTime("date").Kind);
		Assert.Equal(Countries.Russia, o.GetEnum<Countries>("country"));
		// updatetime is read as milliseconds, so 90000 gives 90 seconds.
		Assert.Equal(TimeSpan.FromSeconds(90), o.GetTimeSpan("updatetime"));

		SFSArray mail = new SFSArray();
		foreach (long id in new long[] { 71, 72 })
		{
			SFSObject m = new SFSObject();
			m.PutLong("id", id);
			m.PutDateTime("date", when);
			mail.AddSFSObject(m);
		}
		o.PutSFSArray("mail", mail);
		// Ids come back in array order, and each object is registered in DataMail.All under its
		// id.
		Assert.Equal(new long[] { 71, 72 }, o.GetArrayOfIndexedObjectsLongId<DataMail>("mail"));
		Assert.Equal(when, DataMail.All[72].Date);
		// A missing key gives an empty result, not an exception.
		Assert.Empty(o.GetArrayOfIndexedObjectsLongId<DataMail>("none"));
	}

	[Fact]
	public void AServerReplyIsRoutedByItsGroupAndOneWithoutADotIsDropped()
	{
		GameHost host = Support.InGame();
		GameServer.Session session = GameServer.Server.Instance.SessionsOf(FootballManager.ClubCurrent.Id).Single();
		SFSObject row = new SFSObject();
		row.PutInt("club_id", 99);
		row.PutInt("position", 4);
		row.PutInt("points", 12);
		SFSArray rows = new SFSArray();
		rows.AddSFSObject(row);
		SFSObject league = new SFSObject();
		league.PutInt("level", 0);
		league.PutSFSArray("leaderboard", rows);
		SFSObject data = new SFSObject();
		data.PutSFSObject("league", league);

		// A reply name without a group prefix is dropped, so club 99 never reaches the
		// leaderboard.
		session.Reply("leaderboard", data);
		host.Wait(0.1f);
		Assert.False(FootballManager.leaderboard.ContainsKey(99));

		session.Reply("leaderboard.update", data);
		host.Wait(0.1f);
		Assert.Equal(12, FootballManager.leaderboard[99].pt);
		// The wire's league level 0 is shown to the client as level 1.
		Assert.Equal(1, FootballManager.leagueLevel);
	}
}
