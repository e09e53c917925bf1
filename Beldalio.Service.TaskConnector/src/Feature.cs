namespace Beldalio.Service.TaskConnector
{
    using System;
    using System.Collections.Generic;
    using Cyvovo.Beldalio.NDAPI;
    using Cyvovo.Beldalio.Service;
    using Geometry = Cyvovo.Beldalio.Service.Geometry.Geometry;
    using Cyvovo.Beldalio.Service.Commands;
    using Cyvovo.Beldalio.Service.LocationalAttributes;

    /// <summary>
    /// Class defining a feature.
    /// Contains all relevant information that is connected to a feature in an NP task.
    /// </summary>
    public class Feature
    {
        /// <summary>
        /// The m quantities.
        /// </summary>
        private QuantityValue? m_quantities = null;
        /// <summary>
        /// The m locational attributes.
        /// </summary>
        private List<LocationalAttributeBase> m_locationalAttributes = null;

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public int Id { get; internal set; }

        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        public int TypeId { get; internal set; }

        /// <summary>
        /// Gets the version identifier.
        /// </summary>
        public short VersionId { get; internal set; }

        /// <summary>
        /// Gets or sets the attributes.
        /// </summary>
        public List<KeyValuePair<string, string>> Attributes { get; set; } = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Gets or sets the geometry.
        /// </summary>
        public Geometry Geometry { get; set; } = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="Feature"/> class.
        /// </summary>
        public Feature()
        {
            this.Id = 0;
            this.TypeId = 0;
            this.VersionId = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Feature" /> class.
        /// </summary>
        /// <param name="typeId">The type identifier.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="versionId">The version identifier.</param>
        internal Feature(int typeId, int id, short versionId)
        {
            this.Id = id;
            this.TypeId = typeId;
            this.VersionId = versionId;
        }

        /// <summary>
        /// Gets the locational attributes.
        /// The locational attributes is the locational part of all attributes (see <see cref="Attributes"/>).
        /// <see cref="Utilities.GetLocationalAttributes"/> for a description of the method of retrieving the data.
        /// </summary>
        /// <value>
        /// The locational attributes.
        /// </value>
        public List<LocationalAttributeBase> LocationalAttributes
        {
            get
            {
                // The attributes are fetched once and cached; a value assigned through the setter
                // is returned without a fetch.
                if (this.m_locationalAttributes != null)
                {
                    return this.m_locationalAttributes;
                }

                var FeatureIds = new List<FeatureId>()
                {
                    new FeatureId()
                    {
                        Id = this.Id,
                        TypeId = this.TypeId,
                        VersionId = this.VersionId
                    }
                };
                var results = Utilities.GetLocationalAttributes(FeatureIds);
                // When no result comes back the cache stays null, so null is returned and the next
                // read fetches again.
                if (results.Count > 0)
                {
                    this.m_locationalAttributes = results[0].Item2;
                }

                return this.m_locationalAttributes;
            }
            set
            {
                this.m_locationalAttributes = value;
            }
        }

        /// <summary>
        /// Gets the quantities associated with the feature.
        /// </summary>
        /// <value>
        /// The quantities.
        /// </value>
        /// <exception cref="Exception">
        /// QuadriIsNotRunning
        /// or
        /// NoCurrentBinder
        /// or
        /// NoActiveModel
        /// or
        /// TaskNotFound
        /// or
        /// UnknownError
        /// </exception>
        public QuantityValue Quantities
        {
            get
            {
                // Once cached, later reads never go back to the application even if the model
                // changes.
                if (this.m_quantities != null && this.m_quantities.HasValue)
                {
                    return this.m_quantities.Value;
                }

                List<string> featureIdList = new List<string>()
                {
                    DCM_NDAPI.EncodeFeatureIdToString(this.TypeId, this.Id, this.VersionId)
                };
                List<QuantityValue> quantities;
                int ret = DCM_NDAPI.Instance.GetQuantities(featureIdList, out quantities);

                if (ret == 0)
                {
                    // A successful call with no result caches an empty QuantityValue, so later
                    // reads return it without a new request.
                    this.m_quantities = quantities.Count > 0 ? quantities[0] : new QuantityValue();
                    return this.m_quantities.Value;
                }

                ErrorCode pErrCode;
                switch (ret)
                {
                    case -2: pErrCode = ErrorCode.QuadriIsNotRunning;
                        break;
                    case -3: pErrCode = ErrorCode.NoCurrentBinder;
                        break;
                    case -4: pErrCode = ErrorCode.NoActiveModel;
                        break;
                    case -5: pErrCode = ErrorCode.TaskNotFound;
                        break;
                    default: pErrCode = ErrorCode.UnknownError;
                        break;
                }

                throw new Exception(pErrCode);
            }

            internal set
            {
                this.m_quantities = value;
            }
        }

        /// <summary>
        /// Compute quantities of feature, i.e. lengths of, e.g. roads and cross-section areas, e.g. in structures, for the chosen location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns>QuantityValue.</returns>
        /// <exception cref="Exception">
        /// QuadriIsNotRunning
        /// or
        /// NoCurrentBinder
        /// or
        /// NoActiveModel
        /// or
        /// TaskNotFound
        /// or
        /// UnknownError
        /// </exception>
        public QuantityValue ComputeQuantities(LocationQuery location)
        {
            List<string> featureIdList = new List<string>()
            {
                DCM_NDAPI.EncodeFeatureIdToString(this.TypeId, this.Id, this.VersionId)
            };
            List<QuantityValue> quantities;
            int ret = DCM_NDAPI.Instance.GetQuantities(featureIdList, location, out quantities);

            if (ret == 0)
            {
                // This overwrites the cached value used by Quantities, so a later read of
                // Quantities returns the location-specific result.
                this.m_quantities = quantities.Count > 0 ? quantities[0] : new QuantityValue();
                return this.m_quantities.Value;
            }

            ErrorCode pErrCode;
            switch (ret)
            {
                case -2: pErrCode = ErrorCode.QuadriIsNotRunning;
                    break;
                case -3: pErrCode = ErrorCode.NoCurrentBinder;
                    break;
                case -4: pErrCode = ErrorCode.NoActiveModel;
                    break;
                case -5: pErrCode = ErrorCode.TaskNotFound;
                    break;
                default: pErrCode = ErrorCode.UnknownError;
                    break;
            }

            throw new Exception(pErrCode);
        }

        /// <summary>
        /// Gets the feature identifier.
        /// </summary>
        /// <value>
        /// The feature identifier.
        /// </value>
        internal FeatureId FeatureId
        {
            get => new FeatureId()
            {
                Id = this.Id,
                TypeId = this.TypeId,
                VersionId = this.VersionId
            };
        }
    }

    /// <summary>
    /// Class defining a list of <see cref="Feature"/>
    /// </summary>
    /// <seealso cref="System.Collections.Generic.List{Beldalio.Service.TaskConnector.Feature}" />
    public class FeatureSet : List<Feature>
    {
        /// <summary>
        /// Return quantities for all features present in set.
        /// </summary>
        /// <exception cref="Exception">
        /// QuadriIsNotRunning
        /// or
        /// NoCurrentBinder
        /// or
        /// NoActiveModel
        /// or
        /// TaskNotFound
        /// or
        /// UnknownError
        /// </exception>
        public List<QuantityValue> Quantities
        {
            get
            {
                Dictionary<string, Feature> featureDictionary = new Dictionary<string, Feature>();
                List<string> featureIdList = new List<string>();

                // Duplicate features stay in the request list, but only the first Feature with a
                // given id is kept in the dictionary and gets the result cached.
                foreach (Feature f in this)
                {
                    string featureId = DCM_NDAPI.EncodeFeatureIdToString(f.TypeId, f.Id, f.VersionId);
                    featureIdList.Add(featureId);
                    if (!featureDictionary.ContainsKey(featureId))
                        featureDictionary.Add(featureId, f);
                }

                List<QuantityValue> quantities;
                int ret = DCM_NDAPI.Instance.GetQuantities(featureIdList, out quantities);

                if (ret == 0)
                {
                    foreach (QuantityValue qv in quantities)
                    {
                        // Results are matched by featureId string, not by position, so results
                        // whose id was not requested are returned but cached on no feature.
                        if (featureDictionary.ContainsKey(qv.featureId))
                        {
                            featureDictionary[qv.featureId].Quantities = qv;
                        }
                    }

                    // The returned list comes straight from the application; its order and length
                    // are not checked against the set.
                    return quantities;
                }

                ErrorCode pErrCode;
                switch (ret)
                {
                    case -2: pErrCode = ErrorCode.QuadriIsNotRunning;
                        break;
                    case -3: pErrCode = ErrorCode.NoCurrentBinder;
                        break;
                    case -4: pErrCode = ErrorCode.NoActiveModel;
                        break;
                    case -5: pErrCode = ErrorCode.TaskNotFound;
                        break;
                    default: pErrCode = ErrorCode.UnknownError;
                        break;
                }

                throw new Exception(pErrCode);
            }
        }

        /// <summary>
        /// Compute the quantities of all features present in set.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns>QuantityValue.</returns>
        /// <exception cref="Exception">
        /// QuadriIsNotRunning
        /// or
        /// NoCurrentBinder
        /// or
        /// NoActiveModel
        /// or
        /// TaskNotFound
        /// or
        /// UnknownError
        /// </exception>
        public List<QuantityValue> ComputeQuantities(LocationQuery location)
        {
            Dictionary<string, Feature> featureDictionary = new Dictionary<string, Feature>();
            List<string> featureIdList = new List<string>();

            foreach (Feature f in this)
            {
                string featureId = DCM_NDAPI.EncodeFeatureIdToString(f.TypeId, f.Id, f.VersionId);
                // Same id matching as the Quantities getter; the location results also replace
                // each matched feature's cached quantities.
                featureIdList.Add(featureId);
                if (!featureDictionary.ContainsKey(featureId))
                    featureDictionary.Add(featureId, f);
            }

            List<QuantityValue> quantities;
            int ret = DCM_NDAPI.Instance.GetQuantities(featureIdList, location, out quantities);

            if (ret == 0)
            {
                foreach (QuantityValue qv in quantities)
                {
                    if (featureDictionary.ContainsKey(qv.featureId))
                    {
                        featureDictionary[qv.featureId].Quantities = qv;
                    }
                }

                return quantities;
            }

            ErrorCode pErrCode;
            switch (ret)
            {
                case -2: pErrCode = ErrorCode.QuadriIsNotRunning;
                    break;
                case -3: pErrCode = ErrorCode.NoCurrentBinder;
                    break;
                case -4: pErrCode = ErrorCode.NoActiveModel;
                    break;
                case -5: pErrCode = ErrorCode.TaskNotFound;
                    break;
                default: pErrCode = ErrorCode.UnknownError;
                    break;
            }

            throw new Exception(pErrCode);
        }
    }
}
