namespace Beldalio.Service.TaskConnector
{
    using System;
    using System.Linq;
    using Cyvovo.Beldalio.Service;
    using Cyvovo.Beldalio.NDAPI;
    using Cyvovo.Beldalio.Service.Commands;

    /// <summary>
    /// Class defining a CW classification in a NP task.
    /// </summary>
    /// <seealso cref="Task" />
    public class ClassificationTask : Task
    {
        /// <summary>
        /// Name of Code property, e.g. "LED.JEA"
        /// </summary>
        private const string PROPERTY_NAME_CODE = "CODE";
        /// <summary>
        /// Name of QuantityType property, e.g. "STYCKE"
        /// </summary>
        private const string PROPERTY_NAME_QUANTITY_TYPE = "QUANTITYTYPE";
        /// <summary>
        /// Name of Scope property, e.g. "FÖREKOMST"
        /// </summary>
        private const string PROPERTY_NAME_SCOPE = "SCOPE";
        /// <summary>
        /// Name of Materials property, e.g. "TRUMMA,RÖR"
        /// </summary>
        private const string PROPERTY_NAME_MATERIALS = "MATERIALS";
        /// <summary>
        /// Name of Execution property, e.g. "MARKLED,ÖPPNAS"
        /// </summary>
        private const string PROPERTY_NAME_EXECUTION = "EXECUTION";
        /// <summary>
        /// Name of Testing property, e.g. "X:PRÖVNING"
        /// </summary>
        private const string PROPERTY_NAME_TESTING = "TESTING";
        /// <summary>
        /// Name of Tolerance property, e.g. "UNDERGRÅNS"
        /// </summary>
        private const string PROPERTY_NAME_TOLERANCE = "TOLERANCE";
        /// <summary>
        /// Name of QuantityUnit property, e.g. "ST"
        /// </summary>
        private const string PROPERTY_NAME_QUANTITY_UNIT = "QUANTITYUNIT";
        /// <summary>
        /// Name of CodeDescription property, e.g. "Mjukmark - Ledning - Jord: Gasledning"
        /// </summary>
        private const string PROPERTY_NAME_CODE_DESCRIPTION = "CODEDESCRIPTION";
        /// <summary>
        /// Name of CodeSelection property, e.g. "LED.JEA.NAR"
        /// </summary>
        private const string PROPERTY_NAME_CODE_SELECTION = "SELECTION";

        /// <summary>
        /// Initializes a new instance of the <see cref="ClassificationTask" /> class.
        /// </summary>
        /// <param name="type">The task type.</param>
        internal ClassificationTask(TaskType type) : base(type, DCM_NDAPI.TaskCategories.CLASSIFICATION, x => true)
        {
        }

        /// <summary>
        /// Creates a new classification task and adds it to the list of child tasks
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
            // Both the set and a classification can parent a classification, so classifications
            // may nest.
            ClassificationTask newCSTask = CreateClassificationTask(name, this);
            this.ChildTasks.Add(newCSTask);

            return newCSTask;
        }

        internal static ClassificationTask CreateClassificationTask(string name, Task parentTask)
        {
            string taskId;
            // The parent's GUID is Base64-encoded before the call; a new task is only returned
            // when both creation and the lookup of its type succeed.
            int ret = DCM_NDAPI.Instance.CreateTask(DCM_NDAPI.TaskCategories.CLASSIFICATION, name, out taskId, DCM_NDAPI.EncodeBase64GUID(parentTask.GUID.ToString()));

            if (ret == 0) // SUCCESS
            {
                TaskType taskType;
                // The lookup reuses ret, so a failure here is mapped by the same switch as a
                // creation failure.
                ret = DCM_NDAPI.Instance.GetTaskFromId(taskId, out taskType, true);

                if (ret == 0)
                {
                    return new ClassificationTask(taskType);
                }
            }

            ErrorCode pErrCode;
            // Only 101 has its own error, NvdbError; every other failing code from either call
            // becomes UnknownError.
            switch (ret)
            {
                case 101: pErrCode = ErrorCode.NvdbError;
                    break;
                default: pErrCode = ErrorCode.UnknownError;
                    break;
            }

            throw new Exception(pErrCode);
        }

        /// <summary>
        /// Gets or sets the code, e.g. "LED.JEA".
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        public string Code
        {
            get
            {
                return this.GetProperty(PROPERTY_NAME_CODE);
            }
            set
            {
                this.SetProperty(PROPERTY_NAME_CODE, value);
            }
        }

        /// <summary>
        /// Gets or sets the code description, e.g. "Mjukmark - Ledning - Jord: Gasledning".
        /// Note that this description is not used when writing the task but it is
        /// used when reading tasks from NP.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string CodeDescription
        {
            get
            {
                return this.GetProperty(PROPERTY_NAME_CODE_DESCRIPTION);
            }
            set
            {
                this.SetProperty(PROPERTY_NAME_CODE_DESCRIPTION, value);
            }
        }

        /// <summary>
        /// Gets or sets the type of the quantity, e.g. "STYCKE".
        /// </summary>
        /// <value>
        /// The type of the quantity.
        /// </value>
        public string QuantityType
        {
            get
            {
                return this.GetProperty(PROPERTY_NAME_QUANTITY_TYPE);
            }
            set
            {
                this.SetProperty(PROPERTY_NAME_QUANTITY_TYPE, value);
            }
        }

        /// <summary>
        /// Gets or sets the scope, e.g. "FÖREKOMST".
        /// </summary>
        /// <value>
        /// The scope.
        /// </value>
        public string Scope
        {
            get
            {
                return this.GetProperty(PROPERTY_NAME_SCOPE);
            }
            set
            {
                this.SetProperty(PROPERTY_NAME_SCOPE, value);
            }
        }

        /// <summary>
        /// Gets or sets the materials, e.g. "TRUMMA,RÖR"
        /// </summary>
        /// <value>
        /// The materials.
        /// </value>
        public string Materials
        {
            get
            {
                return this.GetProperty(PROPERTY_NAME_MATERIALS);
            }
            set
            {
                this.SetProperty(PROPERTY_NAME_MATERIALS, value);
            }
        }

        /// <summary>
        /// Gets or sets the execution, e.g. "MARKLED,ÖPPNAS".
        /// </summary>
        /// <value>
        /// The execution.
        /// </value>
        public string Execution
        {
            get
            {
                return this.GetProperty(PROPERTY_NAME_EXECUTION);
            }
            set
            {
                this.SetProperty(PROPERTY_NAME_EXECUTION, value);
            }
        }

        /// <summary>
        /// Gets or sets the testing, e.g. "X:PRÖVNING".
        /// </summary>
        /// <value>
        /// The testing.
        /// </value>
        public string Testing
        {
            get
            {
                return this.GetProperty(PROPERTY_NAME_TESTING);
            }
            set
            {
                this.SetProperty(PROPERTY_NAME_TESTING, value);
            }
        }

        /// <summary>
        /// Gets or sets the tolerance, e.g. "UNDERGRÅNS".
        /// </summary>
        /// <value>
        /// The tolerance.
        /// </value>
        public string Tolerance
        {
            get
            {
                return this.GetProperty(PROPERTY_NAME_TOLERANCE);
            }
            set
            {
                this.SetProperty(PROPERTY_NAME_TOLERANCE, value);
            }
        }

        /// <summary>
        /// Gets or sets the quantity unit, e.g. "ST".
        /// </summary>
        /// <value>
        /// The quantity unit.
        /// </value>
        public string QuantityUnit
        {
            get
            {
                return this.GetProperty(PROPERTY_NAME_QUANTITY_UNIT);
            }
            set
            {
                this.SetProperty(PROPERTY_NAME_QUANTITY_UNIT, value);
            }
        }

        /// <summary>
        /// Gets or sets the code selection, e.g. "LED.JEA.NAR".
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
        /// Gets the type of task, i.e. CLASSIFICATION.
        /// </summary>
        /// <value>
        /// The type of the task.
        /// </value>
        public override DCM_NDAPI.TaskCategories Category => DCM_NDAPI.TaskCategories.CLASSIFICATION;
    }
}
