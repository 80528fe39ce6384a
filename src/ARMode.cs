/// <summary>
/// The battle mode chosen on the menu. challenge is the mode with lives, score and game over.
/// </summary>
public enum ARMode
{
	challenge,
	explore
}
