/// <summary>
/// The ordinary enemy: everything it does, health included, comes from Damageable.
/// </summary>
public class Enemy : Damageable
{
}
