/// <summary>
/// The power-up kinds that AddPowerup places: simple, cross and colour bombs.
/// </summary>
public enum Powerup {
	SimpleBomb, CrossBomb, ColorBomb
}
