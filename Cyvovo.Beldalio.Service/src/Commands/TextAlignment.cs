namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Horizontal alignment of an annotation's text; written as a short.
    /// </summary>
    public enum HorizontalAlignment : short
    {
        HALIGN_LEFT_T = 0
    }

    /// <summary>
    /// Vertical alignment of an annotation's text; written as a short.
    /// </summary>
    public enum VerticalAlignment : short
    {
        VALIGN_BASE_T = 0
    }
}
