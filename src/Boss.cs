/// <summary>
/// An enemy that adds nothing: its health and knockback are Damageable's.
/// </summary>
public class Boss : Damageable
{
}
