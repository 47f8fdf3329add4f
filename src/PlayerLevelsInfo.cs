/// <summary>
/// Coefficients of the player level formula, loaded from Resources/xml/levels.xml: level i needs
/// levelAMod * (i + levelZMod)^levelPow + levelBMod * i + levelCMod experience.
/// </summary>
public class PlayerLevelsInfo
{
	public int levelAMod = 100;
	public int levelBMod;
	public int levelCMod;
	public int levelZMod;
	public int levelPow = 2;
}
