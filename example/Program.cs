// The pendant program's part: makes a stand-in task, opens the New Module dialog on it and prints
// what was created.
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Tps.Controls;

namespace Example
{
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			Task task = new Task("T_ROB1", "MainProgram", 1);
			task.NewModule("Module1", "Module1.mod", ModuleAttributeType.NoRange);
			task.NewModule("BASE", "BASE.sys", ModuleAttributeType.SysModule);

			using (TpsCtrlAddModule dialog = new TpsCtrlAddModule())
			{
				dialog.Init(task);
				if (dialog.ShowDialog() != DialogResult.OK)
				{
					Console.WriteLine("Cancelled: no module was created.");
					return;
				}
				Console.WriteLine("Created module {0}. Modules of task {1}:", dialog.ModuleName, task.Name);
				foreach (ModuleInfo module in task.Modules)
				{
					Console.WriteLine("  {0} ({1}, {2})", module.Name, module.Type, module.FileName);
				}
			}
		}
	}
}
