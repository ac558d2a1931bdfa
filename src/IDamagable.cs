/// <summary>
/// Contract for receiving a hit; the generic parameter fixes the payload type.
/// </summary>
public interface IDamagable<DamageObject>
{
    void Hit(DamageObject DO);
}
