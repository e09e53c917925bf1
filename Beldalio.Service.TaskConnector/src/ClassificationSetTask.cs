namespace Beldalio.Service.TaskConnector
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Cyvovo.Beldalio.Service;
    using Cyvovo.Beldalio.NDAPI;
    using Cyvovo.Beldalio.Service.Commands;

    /// <summary>
    /// Class defining a set of CW classifications in a NP task.
    /// </summary>
    /// <seealso cref="Task" />
    public class ClassificationSetTask : Task
    {
        /// <summary>
        /// Name of Stardard property, e.g. "KOKJ 2016:SKONYT"
        /// </summary>
        private const string PROPERTY_NAME_STANDARD = "STANDARD";
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassificationSetTask" /> class.
        /// </summary>
        /// <param name="type">The task type.</param>
        internal ClassificationSetTask(TaskType type) : base(type)
        {
        }

        /// <summary>
        /// Gets the child tasks.
        /// </summary>
        /// <value>
        /// The child tasks.
        /// </value>
        public new List<ClassificationTask> ChildTasks
        {
            // Each read builds a new list by casting the base children, so adding to the returned
            // list does not change the stored children, and a child of another type throws
            // InvalidCastException.
            get => base.ChildTasks.Cast<ClassificationTask>().ToList();
        }

        /// <summary>
        /// Retrieves the classification tasks from NP.
        /// </summary>
        public void RetrieveClassificationTasks()
        {
            // The task type is fetched again from the application so the child list reflects its
            // current state, then copied into this task's own type.
            var resultingTaskType = TaskConnectionManager.GetTaskTypeByGUID(this.GUID, true);
            base.ChildTasks.Clear();
            // The predicate accepts every child, so all classification children are added without
            // filtering.
            AddTaskTypeChildren(resultingTaskType, DCM_NDAPI.TaskCategories.CLASSIFICATION, x => true);
            this.m_taskType.ChildTaskTypes = resultingTaskType.ChildTaskTypes;
        }

        /// <summary>
        /// Gets or sets the name of the Standard, e.g. "KOKJ 2016:SKONYT".
        /// </summary>
        /// <value>
        /// The standard.
        /// </value>
        public string Standard
        {
            get
            {
                return this.GetProperty(PROPERTY_NAME_STANDARD);
            }
            set
            {
                this.SetProperty(PROPERTY_NAME_STANDARD, value);
            }
        }

        /// <summary>
        /// Gets the type of task, i.e. CLASSIFICATIONSET.
        /// </summary>
        /// <value>
        /// The type of the task.
        /// </value>
        public override DCM_NDAPI.TaskCategories Category => DCM_NDAPI.TaskCategories.CLASSIFICATIONSET;

        /// <summary>
        /// Creates a new classification task in this set.
        /// </summary>
        /// <param name="name">Name of the task.</param>
        /// <seealso cref="ClassificationTask"/>
        /// <returns>ClassificationTask.</returns>
        /// <exception cref="Exception">
        /// UnknownError
        /// or
        /// NvdbError
        /// </exception>
        public ClassificationTask CreateClassificationTask(string name)
        {
            // The parent GUID is passed to the application, so the task is created there under
            // this set; it is added to the stored children, as ChildTasks is a fresh copy.
            ClassificationTask newTask = ClassificationTask.CreateClassificationTask(name, this);
            base.ChildTasks.Add(newTask);

            return newTask;
        }
    }
}
