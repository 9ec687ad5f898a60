/*
 * Holds one identified electronic item: its id, properties, required devices, setup flag and a
 * mutable error type. Items built from a name get their ids from a static counter. Equality and
 * hashing look only at Id, so two items with equal ids match even if their properties differ.
 */
using OptoProductModuleApi.Dtos;
using System.Collections.Generic;

namespace EvmeVo.Dtos
{
	public class ElectronicItemState : AbstractCopy<ElectronicItemState>
	{
		private static long _counter = 1;

		/// <summary>
		/// The counter value goes into the new EntityId before the body increments it, so the first
		/// named item gets 1 and the next gets 2.
		/// </summary>
		public ElectronicItemState(string name, ElectronicProperties properties, List<EntityId> requiredDevices = null, bool isSetup = false)
			: this(new EntityId(_counter, name), properties, requiredDevices, isSetup)
		{
			_counter++;
		}

        public ElectronicItemState(EntityId id, ElectronicProperties properties, List<EntityId> requiredDevices = null, bool isSetup = false)
		{
            Id = id;
            Properties = properties;
			RequiredDevices = requiredDevices;
			IsSetup = isSetup;
			ErrorType = EDeviceErrorType.None;
		}

		public EDeviceErrorType ErrorType { get; set; }
		public EntityId Id { get;}
		public ElectronicProperties Properties { get; }
		public bool IsSetup { get; }
		public List<EntityId> RequiredDevices { get;  }

		protected bool Equals(ElectronicItemState other)
		{
			return Equals(Id, other.Id);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((ElectronicItemState)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
                if (Id == null)
                {
                    return 0;
                }

                return Id.GetHashCode();
			}
		}

		public override string ToString()
		{
			return $"{Id}: {Properties}";
		}
	}
}
