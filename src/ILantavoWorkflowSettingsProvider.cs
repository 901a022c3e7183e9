/*
 * Exposes the current workflow setting as a read-only property.
 */
namespace De.Lantavo.Common.Model
{
    public interface ILantavoWorkflowSettingsProvider
    {
        LantavoWorkflowSetting WorkflowSetting { get; }
    }
}
