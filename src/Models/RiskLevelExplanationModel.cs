/*
 * Stores one risk level and its message in Realm and can also be filled from JSON. It uses the
 * same two-mode property pattern as other woven models: private fields while unmanaged, and realm
 * columns by name once managed. The nested RealmHelper creates instances and copies the fields
 * into the realm.
 */
using Realms;
using PropertyChanged;
using BrasaNix.Helpers;
using BrasaNix.Resources.Translations;
using Newtonsoft.Json;

namespace BrasaNix.Models
{
  
	/// <summary>
	/// WovenAttribute connects the class to its RealmHelper for creation and copying.
	/// </summary>
	[Realms.PreserveAttribute(true, false)]
	[Realms.WovenAttribute(typeof(RiskLevelExplanationModel.RealmHelper))]
	public class RiskLevelExplanationModel : Realms.RealmObject
	{
		private int _riskLevel;
		private string _message;

		/// <summary>
		/// JsonProperty sits on the woven property, so deserializing an unmanaged instance goes
		/// through the setter into the private field.
		/// </summary>
		[JsonProperty("riskLevel")]
		[DoNotNotify]
		[Realms.PreserveAttribute()]
		[Realms.WovenPropertyAttribute()]
		public int RiskLevel
		{
			get
			{
				// The name passed to GetValue must match the property, because it names the realm
				// column.
				if (IsManaged)
				{
					return (int)GetValue("RiskLevel");
				}
				return _riskLevel;
			}
			set
			{
				if (!IsManaged)
				{
					_riskLevel = value;
					RaisePropertyChanged("RiskLevel");
					return;
				}
				SetValue("RiskLevel", value);
			}
		}
		[JsonProperty("message")]
		[DoNotNotify]
		[Realms.PreserveAttribute()]
		[Realms.WovenPropertyAttribute()]
		public string Message
		{
			get
			{
				if (IsManaged)
				{
					return (string)GetValue("Message");
				}
				return _message;
			}
			set
			{
				if (!IsManaged)
				{
					_message = value;
					RaisePropertyChanged("Message");
					return;
				}
				SetValue("Message", value);
			}
		}

		/// <summary>
		/// Builds screen-reader text from the translated risk title, the level number and that
		/// level's risk text.
		/// </summary>
		public string AutomationHelpText => $"{AppResources.risk_title} {RiskLevel}, {RiskLevelTextHelper.GetRiskText(RiskLevel)}";

		[Realms.PreserveAttribute()]
		public RiskLevelExplanationModel()
		{
		}
		private class RealmHelper : Realms.Weaving.IRealmObjectHelper
		{
			Realms.IRealmObjectBase Realms.Weaving.IRealmObjectHelper.CreateInstance() => new global::BrasaNix.Models.RiskLevelExplanationModel();
			Realms.ManagedAccessor Realms.Weaving.IRealmObjectHelper.CreateAccessor() => null;

			[Realms.PreserveAttribute()]
			public void CopyToRealm(Realms.IRealmObjectBase instance, bool update, bool skipDefaults)
			{
				var typedInstance = (RiskLevelExplanationModel)instance;

				// Under skipDefaults, a level of 0 counts as unset and is not copied, and neither
				// is a null message.
				if (!skipDefaults || typedInstance._riskLevel != default(int))
				{
					typedInstance.RiskLevel = typedInstance._riskLevel;
				}

				if (!skipDefaults || typedInstance._message != null)
				{
					typedInstance.Message = typedInstance._message;
				}
			}

			/// <summary>
			/// Returns false with a null value, so this type has no primary key.
			/// </summary>
			[Realms.PreserveAttribute()]
			public bool TryGetPrimaryKeyValue(Realms.IRealmObjectBase instance, out Realms.RealmValue value)
			{
				value = Realms.RealmValue.Null;
				return false;
			}

			[Realms.PreserveAttribute()]
			public RealmHelper()
			{
			}
		}
	}
}
