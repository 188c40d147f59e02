// Stand-in for the robot controller's task, a device that can't be had here: an in-memory task
// that holds its modules and refuses a duplicate name as the controller does.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Dcl
{
	public enum ModuleType
	{
		Program,
		System
	}

	public enum ModuleAttributeType
	{
		NoRange,
		SysModule
	}

	public class TaskInfo
	{
		public TaskInfo(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	public class ModuleInfo
	{
		public ModuleInfo(string name, string fileName, ModuleType type)
		{
			Name = name;
			FileName = fileName;
			Type = type;
		}

		public string Name { get; }
		public string FileName { get; }
		public ModuleType Type { get; }
	}

	public class Task
	{
		#region Data members

		private const int DuplicateDataHResult = -1073442813;

		private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

		#endregion

		/// <summary>
		/// Makes a task; an unknown name or program name is an empty string.
		/// </summary>
		public Task(string name, string programName, int number)
		{
			Name = name;
			ProgramName = programName;
			Number = number;
			Info = new TaskInfo(name);
		}

		public string Name { get; }
		public string ProgramName { get; }
		public int Number { get; }
		public TaskInfo Info { get; }

		public ModuleInfo[] Modules
		{
			get { return _modules.ToArray(); }
		}

		/// <summary>
		/// Adds a module; a name that a module of the task has, in any case, is refused with the
		/// duplicate-data HResult.
		/// </summary>
		public virtual void NewModule(string name, string fileName, ModuleAttributeType type)
		{
			foreach (ModuleInfo module in _modules)
			{
				if (string.Equals(module.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					throw new GeneralException(string.Format("Module {0} already exists in task {1}", name, Name), DuplicateDataHResult);
				}
			}
			_modules.Add(new ModuleInfo(name, fileName, type == ModuleAttributeType.SysModule ? ModuleType.System : ModuleType.Program));
		}
	}
}
