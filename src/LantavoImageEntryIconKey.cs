namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Icon shown for an image entry in lists.
    /// </summary>
    public enum LantavoImageEntryIconKey
    {
    }
}
