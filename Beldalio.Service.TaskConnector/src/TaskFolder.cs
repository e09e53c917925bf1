namespace Beldalio.Service.TaskConnector
{
    /// <summary>
    /// Represents a task folder
    /// </summary>
    public class TaskFolder
    {
        /// <summary>
        /// The ID of the task folder
        /// </summary>
        public int Id { get; internal set; }
        /// <summary>
        /// The name of the task folder
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskFolder"/> class.
        /// </summary>
        public TaskFolder()
        {
        }

        /// <summary>
        /// Sets both fields. The public parameterless constructor leaves Id at 0 and Name null
        /// until the internal setters run.
        /// </summary>
        internal TaskFolder(int id, string name)
        {
            Id = id;
            Name = name;
        }
    }
}
