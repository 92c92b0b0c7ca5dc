namespace Crestron.SimplSharp.Reflection
{
    /// <summary>
    /// Stands as the ReturnType of a generic method, whose return type is not given by its own
    /// metadata alone.
    /// </summary>
    public class GenericInnerObject
    {
    }
}
