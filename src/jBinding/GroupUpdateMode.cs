/*
 * Lists the group update directions: none, from data, to data, or both.
 */
namespace solbeBex.Client.Presentation.jBinding
{
    public enum GroupUpdateMode
    {
        None,
        UpdateTargetWhenGroupFromData,
        UpdateTargetWhenGroupToData,
        Both
    }
}
