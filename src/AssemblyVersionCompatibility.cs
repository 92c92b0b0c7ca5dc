/*
 * Three exclusive version-compatibility levels numbered 1 to 3; not a flags enum.
 */
namespace Crestron.SimplSharp.Reflection
{
    public enum AssemblyVersionCompatibility
    {
        SameMachine = 1,
        SameProcess = 2,
        SameDomain = 3,
    }
}
