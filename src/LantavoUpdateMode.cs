namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// How a value reported by the printer may be changed: by the user (Dynamic), not at all (Static) or by the printer (Auto).
    /// </summary>
    public enum LantavoUpdateMode
    {
        Dynamic,
        Static,
        Auto
    }
}
