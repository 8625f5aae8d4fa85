using System;
using System.Windows.Forms;
using RaltaLia.Localization;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Raised when the user picks an entry; SelectedItemIndex is its position in the list.
	/// </summary>
	public class LVEnumCBChangedEventArgs : EventArgs
	{
		private int mSelectedItemIndex;

		public LVEnumCBChangedEventArgs(int aSelectedItemIndex)
		{
			mSelectedItemIndex = aSelectedItemIndex;
		}

		public int SelectedItemIndex
		{
			get { return mSelectedItemIndex; }
		}
	}

	/// <summary>
	/// ComboBoxNumber drop-down lists side by side, each offering the values of EnumType under
	/// their translated names (LVDescGetter). With AutoExcludeSelection a value chosen in one list
	/// is not offered by the others. ComboBoxChanged is raised when the user picks an entry, not
	/// when the selection is set by code.
	/// </summary>
	public class LVEnumComboBoxes : UserControl
	{
		private Type mEnumType;
		private bool mAutoExcludeSelection;
		private bool mSort;
		private ComboBox[] mComboBoxes = new ComboBox[0];
		private bool mFilling;

		public event EventHandler ComboBoxChanged;

		public LVEnumComboBoxes()
		{
			ComboBoxNumber = 1;
			LVLanguage.Translate += new EventHandler(OnTranslate);
		}

		public Type EnumType
		{
			get { return mEnumType; }
			set
			{
				mEnumType = value;
				FillComboBoxes(new object[mComboBoxes.Length]);
			}
		}

		public bool AutoExcludeSelection
		{
			get { return mAutoExcludeSelection; }
			set
			{
				mAutoExcludeSelection = value;
				FillComboBoxes(GetSelectedObjects());
			}
		}

		/// <summary>
		/// Lists the names in alphabetical order instead of the enum's order.
		/// </summary>
		public bool Sort
		{
			get { return mSort; }
			set
			{
				mSort = value;
				mFilling = true;
				foreach (ComboBox box in mComboBoxes)
					box.Sorted = value;
				mFilling = false;
			}
		}

		public int ComboBoxNumber
		{
			get { return mComboBoxes.Length; }
			set
			{
				foreach (ComboBox box in mComboBoxes)
				{
					Controls.Remove(box);
					box.Dispose();
				}
				mComboBoxes = new ComboBox[value];
				for (int i = 0; i < value; i++)
				{
					mComboBoxes[i] = new ComboBox();
					mComboBoxes[i].DropDownStyle = ComboBoxStyle.DropDownList;
					mComboBoxes[i].Sorted = mSort;
					mComboBoxes[i].SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
					Controls.Add(mComboBoxes[i]);
				}
				ArrangeComboBoxes();
				FillComboBoxes(new object[value]);
			}
		}

		/// <summary>
		/// The enum value selected in list aIndex, null when it has none.
		/// </summary>
		public object GetSelectedObject(int aIndex)
		{
			EnumItem item = (EnumItem)mComboBoxes[aIndex].SelectedItem;
			return item == null ? null : item.Value;
		}

		public void SetSelectedObject(int aIndex, object aValue)
		{
			object[] selected = GetSelectedObjects();
			selected[aIndex] = aValue;
			FillComboBoxes(selected);
		}

		protected override void Dispose(bool disposing)
		{
			LVLanguage.Translate -= new EventHandler(OnTranslate);
			base.Dispose(disposing);
		}

		/// <summary>
		/// Shows the names in the new language.
		/// </summary>
		private void OnTranslate(object sender, EventArgs e)
		{
			FillComboBoxes(GetSelectedObjects());
		}

		/// <summary>
		/// Laid out after a resize and after the form's scaling, which scales the lists too.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			ArrangeComboBoxes();
		}

		private void ArrangeComboBoxes()
		{
			int width = mComboBoxes.Length == 0 ? 0 : (ClientSize.Width - 4 * (mComboBoxes.Length - 1)) / mComboBoxes.Length;
			for (int i = 0; i < mComboBoxes.Length; i++)
			{
				mComboBoxes[i].SetBounds(i * (width + 4), 0, width, mComboBoxes[i].Height);
			}
		}

		private object[] GetSelectedObjects()
		{
			object[] selected = new object[mComboBoxes.Length];
			for (int i = 0; i < mComboBoxes.Length; i++)
				selected[i] = GetSelectedObject(i);
			return selected;
		}

		/// <summary>
		/// Refills every list and selects aSelected[i] in list i; a list whose value is missing or
		/// taken by another list selects the first value it offers.
		/// </summary>
		private void FillComboBoxes(object[] aSelected)
		{
			mFilling = true;
			for (int i = 0; i < mComboBoxes.Length; i++)
			{
				ComboBox box = mComboBoxes[i];
				box.Items.Clear();
				if (mEnumType == null)
					continue;
				EnumItem chosen = null;
				foreach (Enum value in Enum.GetValues(mEnumType))
				{
					if (!(mAutoExcludeSelection && IsSelectedElsewhere(aSelected, i, value)))
					{
						EnumItem item = new EnumItem(value);
						box.Items.Add(item);
						if (value.Equals(aSelected[i]))
							chosen = item;
					}
				}
				if (chosen != null)
					box.SelectedItem = chosen;
				else if (box.Items.Count > 0)
					box.SelectedIndex = 0;
				aSelected[i] = GetSelectedObject(i);
			}
			mFilling = false;
		}

		private static bool IsSelectedElsewhere(object[] aSelected, int aIndex, Enum aValue)
		{
			for (int j = 0; j < aSelected.Length; j++)
			{
				if (j != aIndex && aValue.Equals(aSelected[j]))
					return true;
			}
			return false;
		}

		private void OnSelectedIndexChanged(object sender, EventArgs e)
		{
			if (mFilling)
				return;
			ComboBox box = (ComboBox)sender;
			int index = box.SelectedIndex;
			if (mAutoExcludeSelection && mComboBoxes.Length > 1)
			{
				FillComboBoxes(GetSelectedObjects());
				index = box.SelectedIndex;
			}
			if (ComboBoxChanged != null)
				ComboBoxChanged(this, new LVEnumCBChangedEventArgs(index));
		}

		private class EnumItem
		{
			public readonly Enum Value;

			public EnumItem(Enum aValue)
			{
				Value = aValue;
			}

			public override string ToString()
			{
				return LVDescGetter.GetTranslateDesc(Value);
			}
		}
	}
}
