namespace Beldalio.Service.TaskConnector
{
    using Cyvovo.Beldalio.Service;
    using Cyvovo.Beldalio.NDAPI;

    /// <summary>
    /// Class defining a general design task.
    /// </summary>
    public class GeneralDesignTask : Task
    {
        /// <summary>
        /// Unlike classification tasks, this type adds no properties; it only fixes the category
        /// reported by the base Task.
        /// </summary>
        internal GeneralDesignTask(TaskType type) : base(type)
        {
        }

        /// <summary>
        /// Gets the type of task, i.e. GeneralDesignTask
        /// </summary>
        /// <value>
        /// The type of the task.
        /// </value>
        public override DCM_NDAPI.TaskCategories Category => DCM_NDAPI.TaskCategories.GENERALDESIGNTASK;
    }
}
