/*
 * Tests drive TpsCtrlAddModule as Program does: construct it, call Init with a task, show it, then
 * act on controls found by type or by name. Helpers find the name text box and type combo box,
 * open the alpha pad through its button, click menu items only while enabled, and read and close
 * the non-modal message box a form owns. Test parallelization is off, so only one test shows forms
 * at a time.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Tps.Controls;
using Xunit;
using AlphaPad = DRAVEVIO.Robotics.Tps.Windows.Forms.AlphaPad;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Drives the dialog as the pendant program does: new, Init(task), show; its message boxes and
	/// alpha pad are non-modal, so a test reads the open box and closes it.
	/// </summary>
	public class TpsCtrlAddModuleTests
	{
		#region Helpers

		/// <summary>
		/// Shared by the alpha-pad test and the IsValidName theory, which both expect the same text
		/// for a clash with Module1.
		/// </summary>
		private const string DuplicateProgramModule = "Error: The module 'Module1' already exists in task T_ROB1.";

		/// <summary>
		/// T_ROB1 in MainProgram, with the given program modules and the system module BASE.
		/// </summary>
		private static Task NewTask(params string[] programModules)
		{
			// Every task from NewTask is a RefusingTask, so any test built on it can hit the
			// non-duplicate refusal by naming a module "Refused".
			Task task = new RefusingTask();
			foreach (string name in programModules)
			{
				task.NewModule(name, name + ".mod", ModuleAttributeType.NoRange);
			}
			// BASE is added last, so NewTask() with no arguments holds exactly one module;
			// Cancel_ClosesWithoutCreatingAModule relies on that count.
			task.NewModule("BASE", "BASE.sys", ModuleAttributeType.SysModule);
			return task;
		}

		private static TpsCtrlAddModule Open(Task task)
		{
			TpsCtrlAddModule dialog = new TpsCtrlAddModule();
			dialog.Init(task);
			// Show is non-modal and returns at once, so the test keeps control; the ShowDialog
			// helper is used where the modal result matters.
			dialog.Show();
			return dialog;
		}

		private static TextBox NameBox(TpsCtrlAddModule dialog)
		{
			// Single throws unless the main panel holds exactly one TextBox.
			return dialog.MainPanel.Controls.OfType<TextBox>().Single();
		}

		private static ComboBox TypeBox(TpsCtrlAddModule dialog)
		{
			// Find with true searches nested controls, and Single fails unless exactly one control
			// has that name.
			return (ComboBox)dialog.Controls.Find("AddModCbox", true).Single();
		}

		private static AlphaPad OpenPad(TpsCtrlAddModule dialog)
		{
			((Button)dialog.Controls.Find("AddModBtn", true).Single()).PerformClick();
			// The pad is looked up among the dialog's owned forms, because AlphaPad.ShowMe shows
			// it owned by the parent's form.
			return dialog.OwnedForms.OfType<AlphaPad>().Single();
		}

		/// <summary>
		/// Clicks a menu item as the operator can: only while it is enabled.
		/// </summary>
		private static void Click(MenuItem item)
		{
			// Asserting first means a test cannot pass by clicking an item the operator could not
			// use.
			Assert.True(item.Enabled);
			item.PerformClick();
		}

		private static void Press(Form form, string button)
		{
			form.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
		}

		/// <summary>
		/// "caption: text" of the one message box the owner shows, which is closed; null for none.
		/// </summary>
		private static string TakeMessage(Form owner)
		{
			// The alpha pad and boxes already disposed are skipped; SingleOrDefault throws if two
			// live boxes are open.
			Form box = owner.OwnedForms.SingleOrDefault(f => !(f is AlphaPad) && !f.IsDisposed);
			if (box == null)
			{
				return null;
			}
			// Caption and label text are joined, e.g. caption "Error" plus the label gives the
			// DuplicateProgramModule text.
			string message = box.Text + ": " + box.Controls.OfType<Label>().Single().Text;
			box.Close();
			return message;
		}

		/// <summary>
		/// Shows the dialog modally, acts on it once shown, and closes it if the act did not.
		/// </summary>
		private static DialogResult ShowDialog(Form dialog, Action act)
		{
			Exception error = null;
			// Act runs in Shown so it executes inside the modal loop; its exception is kept and
			// asserted after ShowDialog returns.
			dialog.Shown += delegate
			{
				try
				{
					act();
				}
				catch (Exception e)
				{
					error = e;
				}
				// If act left no result, closing here ends the modal loop, and WinForms then
				// reports Cancel.
				if (dialog.DialogResult == DialogResult.None)
				{
					dialog.Close();
				}
			};
			DialogResult result = dialog.ShowDialog();
			Assert.Null(error);
			return result;
		}

		/// <summary>
		/// A task whose controller refuses the name "Refused" with an error other than a duplicate.
		/// </summary>
		private class RefusingTask : Task
		{
			public RefusingTask() : base("T_ROB1", "MainProgram", 1)
			{
			}

			public override void NewModule(string name, string fileName, ModuleAttributeType type)
			{
				if (name == "Refused")
				{
					// HResult 0 differs from the duplicate-data HResult, so the dialog gets an
					// error it must not report as a duplicate.
					throw new GeneralException("The controller refused the module", 0);
				}
				base.NewModule(name, fileName, type);
			}
		}

		#endregion

		#region Open the dialog

		[Theory]
		[InlineData("T_ROB1", "MainProgram", "New Module - MainProgram/T_ROB1")]
		[InlineData("", "MainProgram", "New Module - MainProgram/Task 2")]
		[InlineData("T_ROB1", "", "New Module - T_ROB1")]
		[InlineData("", "", "New Module - Task 2")]
		public void Init_TitlesTheTaskAndProposesTheFirstFreeModuleName(string taskName, string programName, string title)
		{
			// Number 2 is passed so that an empty task name shows as "Task 2" in the expected
			// titles.
			Task task = new Task(taskName, programName, 2);
			foreach (string name in new[] { "Module1", "module2", "Module3" })
			{
				task.NewModule(name, name + ".mod", ModuleAttributeType.NoRange);
			}
			using (TpsCtrlAddModule dialog = Open(task))
			{
				Assert.Equal(title, dialog.Text);
				// Module2 is expected although "module2" exists, so the proposed name is compared
				// case-sensitively.
				Assert.Equal("Module2", NameBox(dialog).Text);
				Assert.Equal(ModuleType.Program, TypeBox(dialog).SelectedItem);
				Assert.True(dialog.ActionItem.Enabled);
			}
		}

		[Fact]
		public void Init_LeavesTheNameEmptyAndOkDisabledWhenModule1ToModule999AreTaken()
		{
			// Module1 to Module999 plus BASE: the test expects no free name to be proposed and OK
			// to be disabled.
			Task task = NewTask(Enumerable.Range(1, 999).Select(x => "Module" + x).ToArray());
			using (TpsCtrlAddModule dialog = Open(task))
			{
				Assert.Equal(string.Empty, NameBox(dialog).Text);
				Assert.False(dialog.ActionItem.Enabled);
			}
		}

		#endregion

		#region Type the name, or enter it on the alpha pad

		[Fact]
		public void Typing_EnablesOkOnlyForANameBesidesWhitespace()
		{
			using (TpsCtrlAddModule dialog = Open(NewTask()))
			{
				NameBox(dialog).Text = "   ";
				Assert.False(dialog.ActionItem.Enabled);
				NameBox(dialog).Text = "Conveyor";
				Assert.True(dialog.ActionItem.Enabled);
			}
		}

		[Fact]
		public void AlphaPad_KeepsAnInvalidNameOpenTakesAValidOneAndCancelChangesNothing()
		{
			using (TpsCtrlAddModule dialog = Open(NewTask("Module1")))
			{
				AlphaPad pad = OpenPad(dialog);
				// The pad is expected to open with the proposed name and the dialog's title and
				// icon.
				Assert.Equal(new object[] { "Module2", dialog.Text, dialog.Icon }, new object[] { pad.SelectedText, pad.Text, pad.Icon });

				pad.SelectedText = "Module1";
				Press(pad, "OK");
				// The duplicate message is owned by the pad, not the dialog, and the pad stays
				// visible.
				Assert.Equal(DuplicateProgramModule, TakeMessage(pad));
				Assert.True(pad.Visible);

				pad.SelectedText = "Conveyor";
				Press(pad, "OK");
				Assert.True(pad.IsDisposed);
				Assert.Equal("Conveyor", NameBox(dialog).Text);

				pad = OpenPad(dialog);
				pad.SelectedText = "Other";
				Press(pad, "Cancel");
				Assert.True(pad.IsDisposed);
				Assert.Equal("Conveyor", NameBox(dialog).Text);
			}
		}

		#endregion

		#region Create the module, or cancel

		[Theory]
		[InlineData(0, ModuleType.Program)]
		[InlineData(1, ModuleType.System)]
		public void Ok_CreatesTheModuleUnderTheTrimmedNameAndClosesAccepted(int typeIndex, ModuleType type)
		{
			// A plain empty Task, so Modules.Single is the created module.
			Task task = new Task("T_ROB1", "MainProgram", 1);
			using (TpsCtrlAddModule dialog = new TpsCtrlAddModule())
			{
				dialog.Init(task);
				DialogResult result = ShowDialog(dialog, delegate
				{
					// The spaces around the name are expected to be trimmed before the module is
					// created.
					NameBox(dialog).Text = "  Conveyor ";
					TypeBox(dialog).SelectedIndex = typeIndex;
					Click(dialog.ActionItem);
				});
				Assert.Equal(DialogResult.OK, result);
				Assert.Equal("Conveyor", dialog.ModuleName);
				ModuleInfo module = task.Modules.Single();
				Assert.Equal(new object[] { "Conveyor", "Conveyor.mod", type }, new object[] { module.Name, module.FileName, module.Type });
			}
		}

		[Theory]
		[InlineData("Proc", "Module Error: 'Proc' is a reserved word.")]
		[InlineData("MODULE1", "Error: The module 'MODULE1' already exists in task T_ROB1.")]
		[InlineData("Refused", "Module Error: The module 'Refused' could not be created.")]
		public void Ok_ShowsWhyTheNameIsRefusedAndStaysOpen(string name, string message)
		{
			Task task = NewTask("Module1");
			using (TpsCtrlAddModule dialog = Open(task))
			{
				NameBox(dialog).Text = name;
				Click(dialog.ActionItem);
				Assert.Equal(message, TakeMessage(dialog));
				Assert.True(dialog.Visible);
				// Still Module1 and BASE: a refused name adds nothing.
				Assert.Equal(2, task.Modules.Length);
			}
		}

		[Fact]
		public void Cancel_ClosesWithoutCreatingAModule()
		{
			Task task = NewTask();
			TpsCtrlAddModule dialog = Open(task);
			Click(dialog.CancelItem);
			Assert.Equal(DialogResult.Cancel, dialog.DialogResult);
			// Closing a non-modal form disposes it.
			Assert.True(dialog.IsDisposed);
			Assert.Single(task.Modules);
		}

		[Fact]
		public void ClosingWithOkAndDisposingAgainRaiseNothing()
		{
			Task task = NewTask();
			TpsCtrlAddModule dialog = Open(task);
			TextBox nameBox = NameBox(dialog);
			// On a task holding only BASE, OK with the proposed Module1 creates it with no message
			// box.
			Click(dialog.ActionItem);
			Assert.Null(TakeMessage(dialog));
			Assert.True(dialog.IsDisposed);
			Assert.True(nameBox.IsDisposed);
			// A second Dispose must not throw.
			dialog.Dispose();
			Assert.Equal("Module1", task.Modules.Last().Name);
		}

		#endregion

		#region Check a name

		[Theory]
		[InlineData("", true, "Module Error: The module name '' is not valid.\n\nThe name is empty.")]
		[InlineData("A23456789012345678901234567890123", true, "Module Error: The module name 'A23456789012345678901234567890123' is not valid.\n\nThe name is longer than 32 characters.")]
		[InlineData("1x", true, "Module Error: The module name '1x' is not valid.\n\nThe name must start with a letter and hold only letters, digits and underscores.")]
		[InlineData("mOdUlE", true, "Module Error: 'mOdUlE' is a reserved word.")]
		[InlineData("Module1", true, DuplicateProgramModule)]
		[InlineData("BASE", true, "Error: The system module 'BASE' already exists.")]
		[InlineData("Module1", false, null)]
		[InlineData(" Conveyor ", true, null)]
		public void IsValidName_ShowsOneMessageForTheFirstRuleBroken(string name, bool withTask, string message)
		{
			using (Form parent = new Form())
			{
				parent.Show();
				// The expected messages follow the check order: empty, length, characters,
				// reserved word, duplicate program module, duplicate system module. With a null
				// task only the first four apply, so "Module1" passes.
				Assert.Equal(message == null, TpsCtrlAddModule.IsValidName(parent, name, withTask ? NewTask("Module1") : null));
				Assert.Equal(message, TakeMessage(parent));
			}
		}

		#endregion
	}
}
