/*
 * Entity Framework object context over the workstation model, exposing block and registry entity
 * sets.
 */
using System.Data.Objects;

namespace Dalladex.LocalApplicationData
{
	public class WorkstationDataEntities : ObjectContext
	{
		#region Constructors

		private const string ContainerName = "WorkstationDataEntities";

		/// <summary>
		/// Initialize a new WorkstationDataEntities object.
		/// </summary>
		public WorkstationDataEntities(string connectionString) : base(connectionString, ContainerName)
		{
			ContextOptions.LazyLoadingEnabled = true;
		}

		#endregion

		#region ObjectSet Properties

		private ObjectSet<localBlock> _localBlocks;

		public ObjectSet<localBlock> localBlocks
		{
			// Each set is created on first access and reused by later calls on this context.
			get {  return _localBlocks  ?? (_localBlocks = CreateObjectSet<localBlock>("localBlocks")); }
		}

		private ObjectSet<Registry> _registries;

		public ObjectSet<Registry> Registries
		{
			get {  return _registries  ?? (_registries = CreateObjectSet<Registry>("Registries")); }
		}

		#endregion
	}
}
