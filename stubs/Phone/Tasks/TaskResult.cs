// Stand-in for Microsoft.Phone.Tasks.TaskResult: how a chooser ended.
namespace Microsoft.Phone.Tasks
{
    public enum TaskResult
    {
        None,
        OK,
        Cancel
    }
}
