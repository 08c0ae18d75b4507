// Stand-in for WPF's PresentationCore assembly, which Mono does not have. It holds only the one type
// the view models use, so that they run under Mono; the library itself compiles against the real
// reference assembly.
namespace System.Windows
{
    /// <summary>
    /// Whether an element is shown. Visible is the zero value, and a byte holds it, as in WPF: code
    /// compiled against the real assembly counts on both.
    /// </summary>
    public enum Visibility : byte
    {
        Visible,
        Hidden,
        Collapsed
    }
}
