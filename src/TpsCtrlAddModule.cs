/*
 * Presents a dialog that collects a name and a type for a new module and creates that module in a
 * given task. The caller constructs it, then calls Init with the target task, which sets the title
 * and proposes the first free ModuleN name. _task is state shared by DefaultModuleName, the name
 * check and module creation, so Init has to run before any of them. The name can be typed or
 * entered through an AlphaPad, and the static IsValidName check runs both when the pad closes with
 * OK and when the action item is pressed. On the action item the module is created through
 * Task.NewModule, and a GeneralException is reported in a message box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Tps;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Dcl.Rapid;

namespace DRAVEVIO.Robotics.Tps.Controls
{	
	/// <summary>
	/// Dialog built on GTPUMasterDialog whose action item creates the module; the action item
	/// starts disabled and is enabled only while the name box holds non-blank text.
	/// </summary>
	public class TpsCtrlAddModule : GTPUMasterDialog
	{
		#region Data members

		//. private database

		private const int DuplicateDataHResult = -1073442813;

		private TextBox _tbName;
		private Label _labelTitle;
		private Label _labelName;
		private Label _labelType;
		private DRAVEVIO.Robotics.Tps.Windows.Forms.Button _buttonName;
		private DRAVEVIO.Robotics.Tps.Windows.Forms.ComboBox _comboBoxType;

		//. protected database

		protected Task _task;
		protected TaskInfo _taskInfo;
		protected ModuleInfo _moduleInfo;

		protected TpsResourceManager _tpsRM;

		private Font _font16CourierNew = new System.Drawing.Font("Courier New", 16, FontStyle.Bold);

		#endregion
		
		#region Constructor Implementation. Initialization of the Dialog.
		public TpsCtrlAddModule()
		{
			try
			{ 
				// Created before InitializeComponent, which reads the icon and every label string
				// from it.
				_tpsRM = new TpsResourceManager();
				InitializeComponent();
				// Runs after InitializeComponent because it names the combo box and button, which
				// only exist once that method has created them.
				ABBinit();

				//. Menu
				Menu = new DRAVEVIO.Robotics.Tps.Windows.Forms.MainMenu();

				//. Title
				Text = _tpsRM.GetString("VIEWRCO_TXT_NEWMODULE");
				Name = "AddMod";
			}
			catch(Exception ex)
			{
				ExceptionHelp.GenerateException(this,"TpsCtrlAddModule",ex);
			}
		}
        #endregion

        #region - Dialog Api/properties

        /// <summary>
        /// This method shall be call after the Dialog is instantiated.
        /// This method will initialise the Dialog from the context Task.
        /// </summary>
        /// <param name="t">The Task where the new module will be inserted.</param>
        public void Init(Task t)
        {
           
            try
            {
                // Kept for the life of the dialog; DefaultModuleName, IsValidName and
                // ActionItem_Click all read it, so nothing that uses them may run before Init.
                _task = t;
                string windowTitle = string.Format("{0} ", _tpsRM.GetString("VIEWRCO_TXT_NEWMODULE"));

                string taskName = _task.Name;
                string programName = _task.ProgramName;
                int taskId = _task.Number;

                // Four title forms. With a program name and a task name the title uses TITLEURL;
                // with a program name and an empty task name it uses TITLEURL1 and the task
                // number. With no program name, a task name selects TITLEURL2, otherwise TITLEURL3
                // with the number. For example, program "P" and task name "" give the new-module
                // text, a space, then TITLEURL1 filled with "P" and the task number.
                if (programName != string.Empty)
                {
                    if (taskName != string.Empty)
                    {
                        windowTitle += string.Format(_tpsRM.GetString("VIEWRCO_TXT_TITLEURL"), programName, taskName);
                    }
                    else
                    {
                        windowTitle += string.Format(_tpsRM.GetString("VIEWRCO_TXT_TITLEURL1"), programName, taskId);
                    }
                }
                else
                {
                    if (taskName.Length > 0)
                    {
                        windowTitle += string.Format(_tpsRM.GetString("VIEWRCO_TXT_TITLEURL2"), taskName);
                    }
                    else
                    {
                        windowTitle += string.Format(_tpsRM.GetString("VIEWRCO_TXT_TITLEURL3"), taskId);
                    }
                }

                Text = windowTitle;
                // Through Name_TextChanged, a non-empty default enables the action item, while an
                // empty default leaves it disabled as InitializeComponent set it.
                _tbName.Text = DefaultModuleName;
            }
            catch (GeneralException gex)
            {
                ExceptionHelp.ReThrowException(this, "UpdateTitleText", gex);
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(this, "UpdateTitleText", e);
            }
        }

        /// <summary>
        /// Get the module name that have been entered by the user.
        /// </summary>
        public string ModuleName
        {
            get
            {
                string name = string.Empty;
                try
                {
                    // Trimmed, so leading or trailing spaces typed by the user never reach the
                    // module name or FileName.
                    name = _tbName.Text.Trim();
                }
                catch (Exception e)
                {
                    ExceptionHelp.GenerateException(this, "get_ModuleName", e);
                }
                return name;
            }
        }


        /// <summary>
        /// Get the module file name
        /// </summary>
        internal string FileName
        {
            get
            {
                string name = string.Empty;
                try
                {
                    // Example: a name box holding " Module3 " gives "Module3.mod".
                    name = ModuleName + ".mod";
                }
                catch (Exception e)
                {
                    ExceptionHelp.GenerateException(this, "get_FileName", e);
                }
                return name;
            }
        }

        /// <summary>
        /// Get the default name for the new module.
        /// </summary>
        internal string DefaultModuleName
        {
            get
            {
                string defaultName = string.Empty;
                try
                {
                    ModuleInfo[] modInfo = _task.Modules;
                    bool found = false;
                    // Tries Module1 through Module999 in order and stops at the first one not
                    // already in the task. Names are compared with ==, so the match is exact and
                    // case-sensitive. Example: a task holding Module1 and Module2 yields Module3.
                    for (int x = 1; x < 1000; x++)
                    {
                        defaultName = string.Format("Module{0}", x);
                        // Reset so each candidate starts unmatched; if every candidate up to
                        // Module999 is taken, found stays true after the loop ends.
                        found = false;

                        foreach (ModuleInfo mod in modInfo)
                        {
                            if (mod.Name == defaultName)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            break;
                        }
                    }

                    if (found)
                    {//. none was found
                        defaultName = string.Empty;
                    }
                }
                catch (GeneralException e)
                {
                    ExceptionHelp.ReThrowException(this, "get_DeafultName", e);
                }
                catch (Exception e)
                {
                    ExceptionHelp.GenerateException(this, "get_DeafultName", e);
                }
                return defaultName;
            }
        }

        /// <summary>
        /// Get the type of the new module.
        /// </summary>
        internal ModuleType ModuleType
        {
            get
            {
             
                // Program is the value returned if the cast below throws and control comes back
                // from the handler.
                ModuleType type = ModuleType.Program;
                try
                {
                    // The combo box holds only the boxed ModuleType.Program and ModuleType.System,
                    // so the cast recovers one of those; SelectedIndex 0 makes Program the initial
                    // choice.
                    type = (ModuleType)_comboBoxType.SelectedItem;
                }
                catch (Exception e)
                {
                    ExceptionHelp.GenerateException(this, "get_ModuleType", e);
                }
                return type;
            }
        }
        #endregion


        #region Overrides

        /// <summary>
		/// Overridden to dispose any resources when leaving.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			try
			{	
				// Skips the child cleanup once the dialog reports itself disposed, and each field
				// is nulled after its control is disposed.
				if (!IsDisposed)
				{	
					if (disposing)
					{	
						if (_buttonName != null) _buttonName.Dispose();_buttonName = null;
						if (_comboBoxType != null) _comboBoxType.Dispose();_comboBoxType = null;
						if (_labelName != null) _labelName.Dispose();_labelName = null;	
						if (_labelTitle != null) _labelTitle.Dispose();_labelTitle = null;	
						if (_labelType != null) _labelType.Dispose();_labelType = null;
						if (_tbName != null) _tbName.Dispose();_tbName = null;	
		                // The bold Courier New font is created by this dialog and used only by the
		                // name box, so the dialog disposes it here, after the name box.
		                if (_font16CourierNew != null) _font16CourierNew.Dispose();_font16CourierNew = null;
					}
				}
				//. Call inherited last
				base.Dispose(disposing);
			}
			catch (Exception e)
			{
				ExceptionHelp.GenerateException(this, "Dispose", e);
			}
		}

                                       
		/// <summary>
		/// Overrides default processing.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void ActionItem_Click(Object sender, EventArgs e)
		{
            string name = string.Empty;
            string fileName;
            ModuleAttributeType type;
            string caption;
			try
			{
                // IsValidName shows its own message box on failure, so returning here just leaves
                // the dialog open for another try.
                name = ModuleName.Trim();
                if (!IsValidName(this, name, _task))
                    return;

                fileName = FileName;
                // System maps to SysModule; Program and any other value fall through to NoRange.
                switch (ModuleType)
                {
                    case ModuleType.System:
                        type = ModuleAttributeType.SysModule;
                        break;
                    case ModuleType.Program:
                    default:
                        type = ModuleAttributeType.NoRange;
                        break;
                }
                // The base action processing runs only after NewModule returns, so a thrown error
                // skips it.
                _task.NewModule(name, fileName, type);
                base.ActionItem_Click(this, EventArgs.Empty);
			}
            catch (GeneralException gex)
			{
                // This HResult gets the same already-exists message that IsValidName uses for
                // program modules. Any other GeneralException gets a generic error box and is then
                // passed on to HandleException.
                if (gex.HResult == DuplicateDataHResult)
                {
                    caption = _tpsRM.GetString("VIEWCAL_TXT_GTPUERROR");
                    string message = string.Format(_tpsRM.GetString("VIEWRDA_TXT_ADDPRGMODULE_EXIST"), name, _task.Info.Name);
                    GTPUMessageBox.Show(this, null, message, caption, MessageBoxIcon.Hand, MessageBoxButtons.OK);
                }
                else
                {
                    GTPUMessageBox.Show(this, null, string.Format(_tpsRM.GetString("VIEWRCO_TXT_ERRMOD"), name), _tpsRM.GetString("VIEWRCO_TXT_ERRMODCAPTION"), MessageBoxIcon.Hand, MessageBoxButtons.OK);
                    ExceptionHelp.HandleException(this, "ActionItem_Click", gex);
                }
			}
			catch (Exception ex)
			{
				ExceptionHelp.GenerateException(this,"ActionItem_Click",ex);
			}
		}
		#endregion
		
		#region InitializeComponent GTPU standard. This function is automatically generated.


		private void InitializeComponent()
		{	
			_tbName = new TextBox();
			_comboBoxType = new DRAVEVIO.Robotics.Tps.Windows.Forms.ComboBox();
			_labelTitle = new Label();
			_labelName = new Label();
			_labelType = new Label();
			_buttonName = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();

			Icon = _tpsRM.GetImage("tpu-rapidEditor16.png");
			ActionItemEnabled = false;
			CancelItemEnabled = true;
		
			_labelTitle.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			_labelTitle.Location = new System.Drawing.Point(5, 24);
			_labelTitle.Size = new System.Drawing.Size(640, 30);
			_labelTitle.Text = _tpsRM.GetString("VIEWRCO_TXT_ADDMODH");

			_labelName.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			_labelName.Location = new System.Drawing.Point(50, 120);
			_labelName.Size = new System.Drawing.Size(210, 23);
			_labelName.Text = _tpsRM.GetString("VIEWRCO_TXT_MODNAMEH");

			_labelType.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			_labelType.Location = new System.Drawing.Point(50, 176);
			_labelType.Size = new System.Drawing.Size(210, 23);
			_labelType.Text = _tpsRM.GetString("VIEWRCO_TXT_MODTYPEH");

			_tbName.Font = _font16CourierNew;
			_tbName.ForeColor = Color.Green;
			_tbName.Location = new System.Drawing.Point(268, 120);
			_tbName.Size = new System.Drawing.Size(232, 30);
			_tbName.Text = string.Empty;
			_tbName.TextChanged += new EventHandler(Name_TextChanged);

			_buttonName.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			_buttonName.Location = new System.Drawing.Point(500, 120);
			_buttonName.Size = new System.Drawing.Size(100, 30);
			_buttonName.Click += new EventHandler(ButtonName_Click);
			_buttonName.Text = "ABC...";

			_comboBoxType.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			_comboBoxType.Items.Add(ModuleType.Program);
			_comboBoxType.Items.Add(ModuleType.System);
			_comboBoxType.Location = new System.Drawing.Point(268, 176);
			_comboBoxType.Size = new System.Drawing.Size(332, 30);
			_comboBoxType.Text = string.Empty;
			_comboBoxType.SelectedIndex = 0;

			BackColor = SystemColors.Window;
			MainPanel.Controls.Add(_buttonName);
			MainPanel.Controls.Add(_labelType);
			MainPanel.Controls.Add(_labelName);
			MainPanel.Controls.Add(_labelTitle);
			MainPanel.Controls.Add(_comboBoxType);
			MainPanel.Controls.Add(_tbName);
		
			Size = new Size(640, 390);
		}

		private void ABBinit()
		{
			_comboBoxType.Name = "AddModCbox";
			_buttonName.Name = "AddModBtn";
		}

		#endregion
		
		#region Events. Event handlers

		/// <summary>
		/// Update UI dependent on other UI elements.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Name_TextChanged(object sender, EventArgs e)
		{
			try
			{
				// Blank or whitespace-only text, such as "   ", trims to length 0 and disables the
				// action item.
				ActionItem.Enabled = _tbName.Text.Trim().Length != 0;
			}
			catch(Exception ex)
			{
				ExceptionHelp.GenerateException(this, "Name_TextChanged", ex);
			}
		}
		#endregion

		#region Name validation helper

		/// <summary>
		/// Static, and takes the control that owns its message boxes, so it can report against this
		/// dialog or against an open AlphaPad. Checks run in order: identifier syntax, then
		/// reserved word, then a duplicate in contextTask. The first failure shows one message box
		/// and returns false.
		/// </summary>
		public static bool IsValidName(Control parentMsg, string moduleName, Task contextTask) 
        {
            TpsResourceManager rm;
            string message;
            TpsResourceManager reservedRM;
            TpsResourceManager duplicateRM;
            string duplicateMessage;

            try
			{
                moduleName = moduleName.Trim();
                ValidIdentifierResult identifierResult = Rapid.IsValidIdentifier(moduleName);
                if (identifierResult != ValidIdentifierResult.NoError)
                {
                    rm = new TpsResourceManager();

                    message = string.Empty;
                    // A result not listed here leaves message empty, so the box shows only the
                    // formatted name line.
                    switch (identifierResult)
                    {
                        case ValidIdentifierResult.ZeroLength:
                            message = rm.GetString("VIEWRCO_TXT_ERRMODNAME_EMPTY");
                            break;
                        case ValidIdentifierResult.TooLong:
                            message = rm.GetString("VIEWRCO_TXT_ERRMODNAME_TOLONG");
                            break;
                        case ValidIdentifierResult.InvalidCharacter:
                            message = rm.GetString("VIEWRCO_TXT_ERRMODNAME_INVALIDCHAR");
                            break;
                    }

                    GTPUMessageBox.Show(parentMsg, null,
                        string.Format(rm.GetString("VIEWRCO_TXT_ERRMODNAME"), moduleName) + "\n\n" +
                        message, rm.GetString("VIEWRCO_TXT_ERRMODCAPTION"),
                        MessageBoxIcon.Error, MessageBoxButtons.OK);
                    return false;
                }

                //. Test reserved words
                if (Rapid.IsReservedWord(moduleName))
                {
                    reservedRM = new TpsResourceManager();
                    GTPUMessageBox.Show(parentMsg, null, string.Format(reservedRM.GetString("VIEWRDA_TXT_RESERVEDWORD"), moduleName), reservedRM.GetString("VIEWRCO_TXT_ERRMODCAPTION"), MessageBoxIcon.Hand, MessageBoxButtons.OK);
                    return false;
                }

                //. Test the module is not already inserted.
                if (contextTask != null)
                {
                    duplicateRM = new TpsResourceManager();

                    foreach (ModuleInfo module in contextTask.Modules)
                    {
                        // Exact, case-sensitive match. A program module's message also names the
                        // task, while the message for any other type does not.
                        if (module.Name == moduleName)
                        {
                        	if(module.Type == ModuleType.Program)
                        	{
                        		duplicateMessage = string.Format(duplicateRM.GetString("VIEWRDA_TXT_ADDPRGMODULE_EXIST"), moduleName, contextTask.Info.Name);
                        	}
                        	else
                        	{
                        		duplicateMessage = string.Format(duplicateRM.GetString("VIEWRDA_TXT_ADDSYSMODULE_EXIST"), moduleName);
                        	}
                            GTPUMessageBox.Show(parentMsg, null, duplicateMessage, duplicateRM.GetString("VIEWCAL_TXT_GTPUERROR"), MessageBoxIcon.Hand, MessageBoxButtons.OK);
                            return false;
                        }
                    }
                }
                return true;
			}
			catch(GeneralException gex) 
			{
				// Given a path string instead of a control because the method is static and has no
				// instance to pass.
				ExceptionHelp.ReThrowException("TpsCtrlAddModule/TpsCtrlAddModule.cs", "IsValidName",gex);
			}
			catch(Exception ex) 
			{
				ExceptionHelp.GenerateException("TpsCtrlAddModule/TpsCtrlAddModule.cs", "IsValidName", ex);
			}
            // Reached only when an exception is caught and control comes back from the handler, so
            // an error during checking counts as an invalid name.
            return false;
        }


		
		#endregion

		#region Alphapad Events. Event handlers

		/// <summary>
		/// Select character from alpahpad.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ButtonName_Click(object sender, EventArgs e) 
		{
			try
			{
				// A new pad is made for every click and seeded with the current name, so editing
				// starts from what the box already holds.
				AlphaPad apad = new AlphaPad();
				apad.SelectedText = _tbName.Text;
				apad.Closing += new CancelEventHandler(Alphapad_Closing);
				apad.Closed += new EventHandler(Alphapad_Closed);
				
				apad.Text = this.Text;
				apad.Icon = Icon;
				apad.ShowMe(this);
			} 
			catch(Exception ex) 
			{
				ExceptionHelp.HandleException(this, "ButtonName_Click", ex);
			}
        }



		private void Alphapad_Closing(object sender, CancelEventArgs e) 
		{
			try 
			{
				AlphaPad apad = (AlphaPad)sender;
				if(apad.DialogResult == DialogResult.OK) 
				{
					// Cancelling the close keeps the pad open with the rejected text after
					// IsValidName has shown its message, so only a valid name can leave the pad
					// with OK.
					e.Cancel = !IsValidName(apad, apad.SelectedText.Trim(), _task);
				}
			}
			catch(Exception ex) 
			{
				ExceptionHelp.HandleException(this, "Alphapad_Closing", ex);
			}
		}

		private void Alphapad_Closed(object sender, EventArgs e) 
		{
			try 
			{
				AlphaPad apad = sender as AlphaPad;
				if(apad.DialogResult == DialogResult.OK) 
				{
					// The untrimmed pad text is copied, and the later trimming in ModuleName
					// covers any surrounding spaces. This assignment also updates the action item
					// through Name_TextChanged.
					_tbName.Text = apad.SelectedText;
				}
				// Disposed here on every close, OK or not, because ButtonName_Click creates a
				// fresh pad each time.
				apad.Dispose();
			}
			catch(Exception ex) 
			{
				ExceptionHelp.HandleException(this, "Alphapad_Closed", ex);
			}
		}
		#endregion
	}
}
