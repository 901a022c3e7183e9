namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Guard object of a block of code that must not be entered again while it runs (for example
    /// the restoring of a job area's media).
    /// </summary>
    public class LantavoBlockGuard
    {
    }
}
