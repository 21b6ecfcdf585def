using UnityEngine;

/// <summary>
/// Hashes are computed once, on first use of the class, and depend only on the string.
/// </summary>
public static class AnimatorEvents
{
    /*
        You could then use the hash values with the Animator.SetParameter method;
        For example:

        anim.SetBool("Jump", true);

        The example above works perfectly fine, but it is slower at runtime because it must convert the "Jump" string into a parameter ID value before passing it to the Animator. So, by calling Animator.StringToHash first, we can pass the hash value rather than the string, at run time.
        To do this, first use the static StringToHash method from Animator to pre-calculate an ID value from each of the parameter names in your Animator Controller file. Then, use those values instead of the string names in SetBool calls:

        anim.SetBool (jumpID, true);

    */

    /*---Bools---*/
    public static readonly int AnimGround = Animator.StringToHash("Ground");

    /*---Floats---*/
    public static readonly int AnimSpeed = Animator.StringToHash("Speed");
    /// <summary>
    /// The hashed name is "vSpeed", with a lower-case v.
    /// </summary>
    public static readonly int AnimVSpeed = Animator.StringToHash("vSpeed");

    /*---Triggers---*/
    public static readonly int AnimJump = Animator.StringToHash("Jump");
    public static readonly int AnimDead = Animator.StringToHash("Dead");
    public static readonly int AnimRespawn = Animator.StringToHash("Respawn");

    public static readonly int AnimPistol = Animator.StringToHash("Pistol");
    public static readonly int AnimShotgun = Animator.StringToHash("Shotgun");
    public static readonly int AnimSmg = Animator.StringToHash("Smg");
    public static readonly int AnimLmg = Animator.StringToHash("Lmg");
    public static readonly int AnimSniper = Animator.StringToHash("Sniper");

    /// <summary>
    /// Field and parameter names differ here: AnimSceneFadeOut hashes "FadeOut".
    /// </summary>
    public static readonly int AnimSceneFadeOut = Animator.StringToHash("FadeOut");
    public static readonly int AnimSceneFadeIn = Animator.StringToHash("FadeIn");

    public static readonly int AnimShow = Animator.StringToHash("Show");
    public static readonly int AnimHide = Animator.StringToHash("Hide");

    /// <summary>
    /// Plain float constants, not parameter IDs. They pair by name with the weapon triggers above.
    /// </summary>
    public const float AnimPistol_time = 0.085f;
    public const float AnimShotgun_time = 0.125f;
    public const float AnimSmg_time = 0.125f;
    public const float AnimLmg_time = 0.125f;
    public const float AnimSniper_time = 0.085f;
}
