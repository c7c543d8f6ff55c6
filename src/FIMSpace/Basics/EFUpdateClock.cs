/*
 * Lists Unity's Update, LateUpdate and FixedUpdate loops as selectable clock options.
 */
namespace FIMSpace.Basics
{
    public enum EFUpdateClock
    {
        Update,
        LateUpdate,
        FixedUpdate
    }
}
