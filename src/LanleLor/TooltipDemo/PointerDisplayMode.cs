/*
 * Defines the two pointer display states, Normal and Locked.
 */
namespace LanleLor.TooltipDemo
{
    public enum PointerDisplayMode
    { Normal, Locked }
}
