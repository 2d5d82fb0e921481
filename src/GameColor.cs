using UnityEngine;

/// <summary>
/// The game's palette for table places, form marks, auction lots and transfer states.
/// </summary>
public static class GameColor
{
	/// <summary>
	/// Color32 bytes become Color floats divided by 255, so Green is about (0.298, 0.686, 0.314,
	/// 1). These are static readonly because a struct cannot be const.
	/// </summary>
	public static readonly Color Green = new Color32(76, 175, 80, 255);
	public static readonly Color Red = new Color32(229, 57, 53, 255);
	public static readonly Color Orange = new Color32(251, 140, 0, 255);

	// Tournament table places
	public static readonly Color BlueTournament = new Color32(41, 121, 255, 255);
	public static readonly Color GreenTournament = new Color32(67, 160, 71, 255);
	public static readonly Color GrayTournament = new Color32(158, 158, 158, 255);

	// Auction lots
	public static readonly Color GreenEldaria = new Color32(102, 187, 106, 255);
	public static readonly Color OrangeEldaria = new Color32(255, 167, 38, 255);
	public static readonly Color RedTraining = new Color32(239, 83, 80, 255);

	// Transfer rows (background) and their texts
	public static readonly Color GrayTransfer = new Color32(96, 96, 96, 255);
	public static readonly Color GreenTransfer = new Color32(46, 125, 50, 255);
	public static readonly Color YellowTransfer = new Color32(249, 168, 37, 255);
	public static readonly Color RedTransfer = new Color32(198, 40, 40, 255);
	public static readonly Color GreenTransferText = new Color32(129, 199, 132, 255);
	public static readonly Color YellowTransferText = new Color32(255, 213, 79, 255);
	public static readonly Color RedTransferText = new Color32(229, 115, 115, 255);
}
