namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Icon of a colour profile.
    /// </summary>
    public enum LantavoColorProfileIconKey
    {
    }
}
