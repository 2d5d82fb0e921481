// J31: mail list, reading, unread badge, deleting, going to the letter's subject.
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

public class MailTests
{
	const string Mail = "/UIRoot/CommonWindows/Mail";

	static GameHost OpenMail()
	{
		GameHost host = Support.InGame();
		host.Execute("click ButtonMail");
		return host;
	}

	static string Label(string path) { return GameHost.Find(path).GetComponent<UILabel>().text; }

	/// <summary>
	/// Letters are read from the server's world, so these asserts check what the server holds, not
	/// the list on screen.
	/// </summary>
	static ISFSArray Letters() { return GameServer.Server.Instance.World.Club(FootballManager.ClubCurrent.clubId).GetSFSArray("messages"); }

	[Fact]
	public void OpeningALetterShowsItsTextMarksItReadAndLowersTheBadge()
	{
		GameHost host = OpenMail();
		// Newest letter on top of the list; the oldest one (already read) is open first.
		Assert.Equal("item8005", GameHost.Find(Mail + "/RootItems").transform.GetChild(0).name);
		Assert.StartsWith("Your new AssistantManager Ken Adler has joined the club", Label(Mail + "/LabelText"));
		Assert.Equal("Ken Adler", Label(Mail + "/LabelAuthor"));
		// Six letters are unread at the start. Each newly read one lowers the badge by one.
		Assert.Equal("6", Label("/UIRoot/WndIngame/LabelMailBadge"));
		host.Execute("click " + Mail + "/RootItems/item8002");
		Assert.Equal("Mail player injured caption", Label(Mail + "/LabelSubject"));
		Assert.Equal("Rui Faria", Label(Mail + "/LabelAuthor"));
		// LabelNumCurr is the open letter's place in the list, and item8002 is third.
		Assert.Equal("3", Label(Mail + "/LabelNumCurr"));
		Assert.Equal("5", Label("/UIRoot/WndIngame/LabelMailBadge"));
		Assert.True(GameServer.Server.Find(Letters(), "id", 8002).GetBool("isRead"));
		host.Execute("call UIPageMail NextMail");
		Assert.Matches("^The [A-Za-z]+ has reached level [0-9]+\\.$", Label(Mail + "/LabelText"));
		// Going back two from the letter after item8002 lands on the one before it. That letter
		// was unread until now, so the badge falls to 4.
		host.Execute("call UIPageMail PrevMail");
		host.Execute("call UIPageMail PrevMail");
		Assert.Equal("Mail assistant allowed caption", Label(Mail + "/LabelSubject"));
		Assert.Equal("4", Label("/UIRoot/WndIngame/LabelMailBadge"));
	}

	[Fact]
	public void DeletingOneOrTheCheckedLettersRemovesThemHereAndOnTheServer()
	{
		GameHost host = OpenMail();
		host.Execute("click " + Mail + "/RootItems/item8001/Checkbox");
		host.Execute("click " + Mail + "/RootItems/item8002/Checkbox");
		host.Execute("call UIPageMail Delete");   // the list is rebuilt: the ticks stay with their letters
		// Delete removes only the open letter, 8006, not the ticked ones, so eight letters become
		// seven.
		Assert.Equal("7", Label(Mail + "/LabelNumTotal"));
		Assert.Null(GameServer.Server.Find(Letters(), "id", 8006));

		// DeleteAll removes the two ticked letters, 8001 and 8002. Seven become five, both on
		// screen and on the server.
		host.Execute("call UIPageMail DeleteAll");
		Assert.Equal("5", Label(Mail + "/LabelNumTotal"));
		Assert.Equal(5, Letters().Count);
		Assert.DoesNotContain("item8002", Support.Screen(Mail));

		// Ticking select-all and calling its handler marks every remaining letter, so the
		// DeleteAll below empties the list.
		host.Execute("click " + Mail + "/CheckboxSelectAll");
		host.Execute("call UIPageMail OnCheckboxSelectAll");
		host.Execute("call UIPageMail DeleteAll");
		Assert.Equal("No letters", Label(Mail + "/LabelSubject"));
		Assert.Equal(0, Letters().Count);
		Assert.Equal("0", Label("/UIRoot/WndIngame/LabelMailBadge"));
		Assert.Equal("", host.Execute("call UIPageMail Delete"));   // nothing left to delete
	}

	[Fact]
	public void GoToSubjectOpensTheClinicTheFootballerCardOrTheInfrastructure()
	{
		GameHost host = OpenMail();
		// Two steps on from the first letter shown is the injury letter.
		host.Execute("call UIPageMail NextMail");
		host.Execute("call UIPageMail NextMail");   // player injured
		Assert.Equal("Go to clinic", Label(Mail + "/GoToSubjectLabel"));
		host.Execute("call UIPageMail OnGoToSubjectClick");
		Assert.True(GameHost.Find("/UIRoot/WndIngame/PageTeam/PageClinic").activeInHierarchy);

		host.Execute("call UIPageMail NextMail");   // building completed
		host.Execute("call UIPageMail OnGoToSubjectClick");
		Assert.True(GameHost.Find("/UIRoot/WndIngame/PageBuild").activeInHierarchy);

		host.Execute("call UIPageMail NextMail");   // footballer from transfer
		Assert.Equal("Go to footballer", Label(Mail + "/GoToSubjectLabel"));
		host.Execute("call UIPageMail OnGoToSubjectClick");
		Assert.True(GameHost.Find("/UIRoot/WndIngame/PageTeam/PageFootballer").activeInHierarchy);
		// The card opens on the footballer the letter names.
		Assert.Equal(8014, FootballManager.selectedFootballer.Data.Id);
	}

	[Fact]
	public void GoToSubjectOfALetterAboutAFootballerNoLongerKnownOpensTheCard()
	{
		// The fifth letter of the new club gets an objectId that matches no known footballer.
		GameHost host = Support.InGame(s => ((SFSObject)s.World.NewClub.GetSFSArray("messages").GetSFSObject(4)).PutLong("objectId", 99));
		host.Execute("click ButtonMail");
		host.Execute("click " + Mail + "/RootItems/item8005");   // young footballer, id 8099 unknown
		Assert.Equal("", host.Execute("call UIPageMail OnGoToSubjectClick"));
		// The card page still opens even though the footballer is unknown.
		Assert.True(GameHost.Find("/UIRoot/WndIngame/PageTeam/PageFootballer").activeInHierarchy);
	}
}
