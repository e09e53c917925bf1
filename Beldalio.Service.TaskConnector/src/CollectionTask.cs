namespace Beldalio.Service.TaskConnector
{
    using Cyvovo.Beldalio.Service;
    using Cyvovo.Beldalio.NDAPI;

    /// <summary>
    /// Class defining a collection of features (a "CollectionTask" in the NP API)
    /// defined by some properties and classifications.
    /// </summary>
    public class CollectionTask : Task
    {
        /// <summary>
        /// Name of CodeSelection property, e.g. "LED.JEA.NAR"
        /// </summary>
        private const string PROPERTY_NAME_CODE_SELECTION = "SELECTION";

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionTask" /> class.
        /// </summary>
        /// <param name="type">The task type.</param>
        internal CollectionTask(TaskType type) : base(type)
        {
        }

        /// <summary>
        /// Gets or sets the code selection.
        /// </summary>
        /// <value>
        /// The code selection.
        /// </value>
        public string CodeSelection
        {
            get
            {
                return this.GetProperty(PROPERTY_NAME_CODE_SELECTION);
            }
            set
            {
                this.SetProperty(PROPERTY_NAME_CODE_SELECTION, value);
            }
        }

        /// <summary>
        /// Gets the category of task, i.e. COLLECTIONTASK.
        /// </summary>
        /// <value>
        /// The type of the task.
        /// </value>
        public override DCM_NDAPI.TaskCategories Category => DCM_NDAPI.TaskCategories.COLLECTIONTASK;

        /// <summary>
        /// Gets the selection query.
        /// </summary>
        /// <value>
        /// The selection query.
        /// </value>
        public Query SelectionQuery
        {
            // Each read builds a new Query bound to this task and the SELECTION property, so it
            // works on the stored property rather than a copied value.
            get => new Query(this, PROPERTY_NAME_CODE_SELECTION);
        }
    }
}
