using System;
using System.CodeDom.Compiler;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EvnoTec.ZaldeLix.Customization
{
	public class TagsEditControl : PropertyEditControl, System.Windows.Markup.IComponentConnector
	{
		private StringCollection mTags;

		private static string mMacroName;

		internal System.Windows.Controls.Button cancelButton;

		internal System.Windows.Controls.Button okButton;

		internal System.Windows.Controls.Label nameLabel;

		internal System.Windows.Controls.Label nameContentLabel;

		internal System.Windows.Controls.TextBlock nameTextBlock;

		internal System.Windows.Controls.Label tagLabel;

		internal System.Windows.Controls.TextBox tagTextBox;

		private bool _contentLoaded;

		public StringCollection Tags
		{
			get
			{
				return mTags;
			}
		}

		public static string MacroName
		{
			set
			{
				mMacroName = value;
			}
		}

		public TagsEditControl(StringCollection tags)
		{
			InitializeComponent();
			mFormTitle = LocalResources.GetString("ID_DLG0012");
			nameLabel.Content = LocalResources.GetString("ID_DLG0013");
			tagLabel.Content = LocalResources.GetString("ID_DLG0014");
			okButton.Content = LocalResources.GetString("ID_DLG0002");
			cancelButton.Content = LocalResources.GetString("ID_DLG0003");
			mTags = tags;
			nameTextBlock.Text = mMacroName;
			string text = "";
			for (int i = 0; i < tags.Count; i++)
			{
				text += tags[i];
				text += ",";
			}
			tagTextBox.Text = text;
			tagTextBox.Focus();
			if (!string.IsNullOrEmpty(text))
			{
				tagTextBox.Select(tagTextBox.Text.Length - 1, 0);
			}
		}

		private void cancelButtonClicked(object sender, RoutedEventArgs e)
		{
			if (ParentForm != null)
			{
				ParentForm.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				ParentForm.Close();
			}
		}

		private void okButtonClicked(object sender, RoutedEventArgs e)
		{
			string[] array = tagTextBox.Text.Split(new char[1] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
			StringCollection stringCollection = new StringCollection();
			int num = array.Length;
			for (int i = 0; i < num; i++)
			{
				string text = array[i].Trim(' ', '\n', '\r', ',');
				if ("" != text && !stringCollection.Contains(text))
				{
					stringCollection.Add(text);
				}
			}
			bool flag = false;
			if (mTags.Count == stringCollection.Count)
			{
				for (int j = 0; j < mTags.Count; j++)
				{
					if (mTags[j] != stringCollection[j])
					{
						flag = true;
						break;
					}
				}
			}
			else
			{
				flag = true;
			}
			if (flag)
			{
				mTags = stringCollection;
				PropertyControl.MarkDirtyAndUpdate();
			}
			if (ParentForm != null)
			{
				ParentForm.DialogResult = System.Windows.Forms.DialogResult.OK;
				ParentForm.Close();
			}
		}

		private void tagTextBoxTextChanged(object sender, TextChangedEventArgs e)
		{
			if (!string.IsNullOrEmpty(tagTextBox.Text) && tagTextBox.Text.ElementAt(tagTextBox.Text.Length - 1) != ',')
			{
				tagTextBox.Text += ",";
				tagTextBox.Select(tagTextBox.Text.Length - 1, 0);
			}
		}

		private void tagTextBoxKeyDown(object sender, KeyEventArgs e)
		{
			if (Key.OemComma == e.Key)
			{
				e.Handled = true;
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (!_contentLoaded)
			{
				_contentLoaded = true;
				System.Uri resourceLocator = new System.Uri("/ObbeVo;component/evnotec/zaldelix/customization/property/tagseditcontrol.xaml", System.UriKind.Relative);

				System.Windows.Application.LoadComponent(this, resourceLocator);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		internal System.Delegate _CreateDelegate(System.Type delegateType, string handler)
		{
			return System.Delegate.CreateDelegate(delegateType, this, handler);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				cancelButton = (System.Windows.Controls.Button)target;
				cancelButton.Click += new System.Windows.RoutedEventHandler(cancelButtonClicked);
				break;
			case 2:
				okButton = (System.Windows.Controls.Button)target;
				okButton.Click += new System.Windows.RoutedEventHandler(okButtonClicked);
				break;
			case 3:
				nameLabel = (System.Windows.Controls.Label)target;
				break;
			case 4:
				nameContentLabel = (System.Windows.Controls.Label)target;
				break;
			case 5:
				nameTextBlock = (System.Windows.Controls.TextBlock)target;
				break;
			case 6:
				tagLabel = (System.Windows.Controls.Label)target;
				break;
			case 7:
				tagTextBox = (System.Windows.Controls.TextBox)target;
				tagTextBox.KeyDown += new System.Windows.Input.KeyEventHandler(tagTextBoxKeyDown);
				tagTextBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(tagTextBoxTextChanged);
				break;
			default:
				_contentLoaded = true;
				break;
			}
		}

	}
}
