// Stand-in for the pendant's UI framework, which is the maker's and can't be had here: a plain
// Windows Forms version of the master dialog, its controls and font, the non-modal message box
// and the on-screen alpha pad.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
	public class Button : System.Windows.Forms.Button
	{
	}

	/// <summary>
	/// A pick list: the pendant has no keyboard to type into it.
	/// </summary>
	public class ComboBox : System.Windows.Forms.ComboBox
	{
		public ComboBox()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
		}
	}

	public class MainMenu : System.Windows.Forms.MainMenu
	{
	}

	public static class TpsFont
	{
		public static readonly Font Font12b = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
	}

	/// <summary>
	/// A dialog with a main panel and an OK (Action) and a Cancel item on its menu.
	/// </summary>
	public class GTPUMasterDialog : Form
	{
		public GTPUMasterDialog()
		{
			MainPanel = new Panel();
			MainPanel.Dock = DockStyle.Fill;
			Controls.Add(MainPanel);
			ActionItem = new MenuItem("OK", ActionItem_Click);
			CancelItem = new MenuItem("Cancel", CancelItem_Click);
		}

		public Panel MainPanel { get; }
		public MenuItem ActionItem { get; }
		public MenuItem CancelItem { get; }
		public new Image Icon { get; set; }

		public bool ActionItemEnabled
		{
			get { return ActionItem.Enabled; }
			set { ActionItem.Enabled = value; }
		}

		public bool CancelItemEnabled
		{
			get { return CancelItem.Enabled; }
			set { CancelItem.Enabled = value; }
		}

		/// <summary>
		/// The menu given gets the Action and Cancel items.
		/// </summary>
		public new MainMenu Menu
		{
			get { return (MainMenu)base.Menu; }
			set
			{
				value.MenuItems.Add(ActionItem);
				value.MenuItems.Add(CancelItem);
				base.Menu = value;
			}
		}

		protected virtual void ActionItem_Click(object sender, EventArgs e)
		{
			CloseWith(DialogResult.OK);
		}

		private void CancelItem_Click(object sender, EventArgs e)
		{
			CloseWith(DialogResult.Cancel);
		}

		private void CloseWith(DialogResult result)
		{
			DialogResult = result;
			Close();
		}
	}

	public static class GTPUMessageBox
	{
		/// <summary>
		/// Shows a non-modal box owned by the parent's form and returns at once.
		/// </summary>
		public static void Show(Control parent, EventHandler closed, string text, string caption, MessageBoxIcon icon, MessageBoxButtons buttons)
		{
			Form box = new Form();
			box.Text = caption;
			box.Size = new Size(400, 200);
			box.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill });
			System.Windows.Forms.Button ok = new System.Windows.Forms.Button { Text = "OK", Dock = DockStyle.Bottom };
			ok.Click += delegate { box.Close(); };
			box.Controls.Add(ok);
			if (closed != null)
			{
				box.Closed += closed;
			}
			box.Show(parent == null ? null : parent.FindForm());
		}
	}

	/// <summary>
	/// The on-screen keyboard: a text box with OK and Cancel.
	/// </summary>
	public class AlphaPad : Form
	{
		private readonly TextBox _textBox = new TextBox();

		public AlphaPad()
		{
			_textBox.Dock = DockStyle.Top;
			Controls.Add(_textBox);
			AddButton("OK", DialogResult.OK);
			AddButton("Cancel", DialogResult.Cancel);
			Size = new Size(400, 150);
		}

		public string SelectedText
		{
			get { return _textBox.Text; }
			set { _textBox.Text = value; }
		}

		public new Image Icon { get; set; }

		public void ShowMe(Control parent)
		{
			Show(parent.FindForm());
		}

		private void AddButton(string text, DialogResult result)
		{
			System.Windows.Forms.Button button = new System.Windows.Forms.Button { Text = text, Dock = DockStyle.Bottom };
			// Mono resets DialogResult when a close is cancelled, so each press sets it again.
			button.Click += delegate { DialogResult = result; Close(); };
			Controls.Add(button);
		}
	}
}
