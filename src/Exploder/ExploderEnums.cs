/*
 * Declares when to deactivate (never, outside camera, timeout), how to fade out, and demo target
 * kinds.
 */
namespace Exploder
{
    public enum DeactivateOptions
    {
        Never,
        OutsideOfCamera,
        Timeout
    }
}

namespace Exploder
{
    public enum FadeoutOptions
    {
        None,
        FadeoutAlpha,
        ScaleDown
    }
}

namespace Exploder.Demo
{
    public enum TargetType
    {
        DestroyableObject,
        UseObject,
        Default,
        None
    }
}
