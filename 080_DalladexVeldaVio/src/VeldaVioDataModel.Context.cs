namespace Dalladex.VeldaVio
{
    using System;
    using System.Data.Objects;
    using System.Data.EntityClient;
    
    /// <summary>
    /// ObjectContext for the model; the connection string must carry the model's metadata
    /// resources, as built by VeldaVioConnectionInfo.
    /// </summary>
    public class VeldaVioDataEntities : ObjectContext
    {
        #region Constructors
        /// <summary>
        /// Must match the entity container name in the model, or the base constructor cannot
        /// resolve the sets.
        /// </summary>
        const string ContainerName = "VeldaVioDataEntities";
    
        /// <summary>
        /// Initializes a new VeldaVioDataEntities object using the given connection string.
        /// </summary>
        public VeldaVioDataEntities(string connectionString) : base(connectionString, ContainerName)
        {
            // Lazy loading lets navigation properties load on first access while this context is
            // alive.
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        #endregion
    
        #region Object Set Properties
    
        /// <summary>
        /// Each set is created on first access and cached for the life of the context. The name
        /// passed must match the container's entity set name.
        /// </summary>
        private ObjectSet<accFunctionalGroup> _accFunctionalGroups;
        /// <summary>
        /// Gets an ObjectSet wrapper around the accFunctionalGroup object in the Metadata model.
        /// </summary>
        public ObjectSet<accFunctionalGroup> accFunctionalGroups
        {
            get { return _accFunctionalGroups  ?? (_accFunctionalGroups = CreateObjectSet<accFunctionalGroup>("accFunctionalGroups")); }
        }
    
        private ObjectSet<accFunctionalGroupMembership> _accFunctionalGroupMemberships;
        /// <summary>
        /// Gets an ObjectSet wrapper around the accFunctionalGroupMembership object in the Metadata model.
        /// </summary>
        public ObjectSet<accFunctionalGroupMembership> accFunctionalGroupMemberships
        {
            get { return _accFunctionalGroupMemberships  ?? (_accFunctionalGroupMemberships = CreateObjectSet<accFunctionalGroupMembership>("accFunctionalGroupMemberships")); }
        }
    
        private ObjectSet<accUser> _accUsers;
        /// <summary>
        /// Gets an ObjectSet wrapper around the accUser object in the Metadata model.
        /// </summary>
        public ObjectSet<accUser> accUsers
        {
            get { return _accUsers  ?? (_accUsers = CreateObjectSet<accUser>("accUsers")); }
        }
    
        private ObjectSet<defAction> _defActions;
        /// <summary>
        /// Gets an ObjectSet wrapper around the defAction object in the Metadata model.
        /// </summary>
        public ObjectSet<defAction> defActions
        {
            get { return _defActions  ?? (_defActions = CreateObjectSet<defAction>("defActions")); }
        }
    
        private ObjectSet<defResult> _defResults;
        /// <summary>
        /// Gets an ObjectSet wrapper around the defResult object in the Metadata model.
        /// </summary>
        public ObjectSet<defResult> defResults
        {
            get { return _defResults  ?? (_defResults = CreateObjectSet<defResult>("defResults")); }
        }
    
        private ObjectSet<logAttendance> _logAttendances;
        /// <summary>
        /// Gets an ObjectSet wrapper around the logAttendance object in the Metadata model.
        /// </summary>
        public ObjectSet<logAttendance> logAttendances
        {
            get { return _logAttendances  ?? (_logAttendances = CreateObjectSet<logAttendance>("logAttendances")); }
        }
    
        private ObjectSet<logPerson> _logPersons;
        /// <summary>
        /// Gets an ObjectSet wrapper around the logPerson object in the Metadata model.
        /// </summary>
        public ObjectSet<logPerson> logPersons
        {
            get { return _logPersons  ?? (_logPersons = CreateObjectSet<logPerson>("logPersons")); }
        }
    
        private ObjectSet<prdBlock> _prdBlocks;
        /// <summary>
        /// Gets an ObjectSet wrapper around the prdBlock object in the Metadata model.
        /// </summary>
        public ObjectSet<prdBlock> prdBlocks
        {
            get { return _prdBlocks  ?? (_prdBlocks = CreateObjectSet<prdBlock>("prdBlocks")); }
        }
    
        private ObjectSet<resCardSource> _resCardSources;
        /// <summary>
        /// Gets an ObjectSet wrapper around the resCardSource object in the Metadata model.
        /// </summary>
        public ObjectSet<resCardSource> resCardSources
        {
            get { return _resCardSources  ?? (_resCardSources = CreateObjectSet<resCardSource>("resCardSources")); }
        }
    
        private ObjectSet<resLocation> _resLocations;
        /// <summary>
        /// Gets an ObjectSet wrapper around the resLocation object in the Metadata model.
        /// </summary>
        public ObjectSet<resLocation> resLocations
        {
            get { return _resLocations  ?? (_resLocations = CreateObjectSet<resLocation>("resLocations")); }
        }
    
        private ObjectSet<dataLock> _dataLocks;
        /// <summary>
        /// Gets an ObjectSet wrapper around the dataLock object in the Metadata model.
        /// </summary>
        public ObjectSet<dataLock> dataLocks
        {
            get { return _dataLocks  ?? (_dataLocks = CreateObjectSet<dataLock>("dataLocks")); }
        }
    
        private ObjectSet<prdServerConfiguration> _prdServerConfigurations;
        /// <summary>
        /// Gets an ObjectSet wrapper around the prdServerConfiguration object in the Metadata model.
        /// </summary>
        public ObjectSet<prdServerConfiguration> prdServerConfigurations
        {
            get { return _prdServerConfigurations  ?? (_prdServerConfigurations = CreateObjectSet<prdServerConfiguration>("prdServerConfigurations")); }
        }
    
        private ObjectSet<prdWorkstationProfile> _prdWorkstationProfiles;
        /// <summary>
        /// Gets an ObjectSet wrapper around the prdWorkstationProfile object in the Metadata model.
        /// </summary>
        public ObjectSet<prdWorkstationProfile> prdWorkstationProfiles
        {
            get { return _prdWorkstationProfiles  ?? (_prdWorkstationProfiles = CreateObjectSet<prdWorkstationProfile>("prdWorkstationProfiles")); }
        }
    
        private ObjectSet<resFilter> _resFilters;
        /// <summary>
        /// Gets an ObjectSet wrapper around the resFilter object in the Metadata model.
        /// </summary>
        public ObjectSet<resFilter> resFilters
        {
            get { return _resFilters  ?? (_resFilters = CreateObjectSet<resFilter>("resFilters")); }
        }
    
        private ObjectSet<resReportDefinition> _resReportDefinitions;
        /// <summary>
        /// Gets an ObjectSet wrapper around the resReportDefinition object in the Metadata model.
        /// </summary>
        public ObjectSet<resReportDefinition> resReportDefinitions
        {
            get { return _resReportDefinitions  ?? (_resReportDefinitions = CreateObjectSet<resReportDefinition>("resReportDefinitions")); }
        }
    
        private ObjectSet<serverProperty> _serverProperties;
        /// <summary>
        /// Gets an ObjectSet wrapper around the serverProperty object in the Metadata model.
        /// </summary>
        public ObjectSet<serverProperty> serverProperties
        {
            get { return _serverProperties  ?? (_serverProperties = CreateObjectSet<serverProperty>("serverProperties")); }
        }

        #endregion


    }
}
