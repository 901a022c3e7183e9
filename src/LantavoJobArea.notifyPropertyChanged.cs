/*
 * Declares the PropertyChanged event and the helper that every setter in the other parts calls to
 * raise it for a given property name.
 */
using System.ComponentModel;

using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
	public partial class LantavoJobArea : LantavoUnitaryJobPropertiesBase, ILantavoJobCreationListItem, ILantavoParentChildren<ILantavoJobCreationListItem, ILantavoJobCreationListItem>
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
