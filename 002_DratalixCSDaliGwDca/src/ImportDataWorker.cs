using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using Dratalix.CS.DaliGwDca.DbObjs;
using Dratalix.CS.DaliGwDca.Elements;
using Dratalix.CS.DaliGwDca.Entities;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.CS.DaliGwDca.Interfaces;
using Dratalix.Knx.Ets.Sdk.Product;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca 
{

	/// <summary>
	/// Background worker that imports an exported parameter file into one device. The steps run in
	/// this order: version check, optional reset to defaults, load, compatibility check, cache
	/// build, write. Each step may throw, and the throw ends the import before anything further is
	/// written.
	/// </summary>
	public class ImportDataWorker: BackgroundWorkerBase, IImportDataWorker, ICanFireDebugMsgEvent
	{
		// Instance

		private ILogger		m_log;
		private	byte		m_bProductVersion;
		
		// IImportDataWoker

		public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

		/// <summary>
		/// The product version only decides the expected data version. Values of 2 and above expect
		/// data version 1, and lower values expect 0.
		/// </summary>
		public ImportDataWorker(ILogger _log, byte _bProductVersion)
				: base()
		{
			m_log = _log;
			m_bProductVersion = _bProductVersion;
			InitWorker();
		}
		
		/// <summary>
		/// Detaches the DoWork handler that InitWorker attached, so a disposed worker no longer
		/// runs imports. A second call returns early because Disposed is already set.
		/// </summary>
		protected override void Dispose(bool _fDisposing)
		{
			if (Disposed)
				return;
			
			if (_fDisposing)
			{
				UnregisterEventHandlerDoWork(OnDoWork);
			}
			
			base.Dispose(_fDisposing);
		}
		
		private void InitWorker()
		{
			RegisterEventHandlerDoWork(OnDoWork);
		}
		
		/// <summary>
		/// If an import is already running, it is cancelled and this one is started in its place.
		/// </summary>
		public void DoImportDataAsync(ImportDataWorkerArgs _args)
		{
			RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(_args);
		}
		
		//////////////////////////////////////////////////////////////////////

		private void OnDoWork(object sender, DoWorkEventArgs e)
		{
			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);
			
			bool								fErrorDuringImport = false;

			BackgroundWorker					bw = sender as BackgroundWorker;
			ImportDataWorkerArgs				arg = e.Argument as ImportDataWorkerArgs;

			IDevice								device = arg.Device;
			string								sFileNameWithPath = arg.FileNameWithPath;

			string								sMsgHeader = "Import from file - ";
			
			LogInfoMsg(sMsgHeader + "Started");
			LogDebugMsg(sMsgHeader + "Do work");
			
			bool								fSuccess = false;
			string								sLastError = string.Empty;
			List<string>						liDebugMsgs = new List<string>();
			
			try
			{
				// A progress value of -1 tells the listener that the import has started before any
				// percentage is known.
				bw.ReportProgress(-1);

				uint							nExpectedDataVersion = GetExpectedDataVersion();

				LogDebugMsg("Get data version from import file");
				uint							nLoadedDataVersion = DataContainer.GetDataVersionFromFile(sFileNameWithPath);
				// uint.MaxValue is the marker for a version that could not be read from the file.
				// The file is rejected before any reset or write takes place.
				if (nLoadedDataVersion == uint.MaxValue)
				{
					fErrorDuringImport = true;
					throw new InvalidImportDataException(nLoadedDataVersion);
				}

				// Must run before PrepareProjectDataForImport. Otherwise a file from a newer data
				// version would reset the device parameters and only then be rejected.
				CheckDataVersions(nExpectedDataVersion, nLoadedDataVersion);
				PrepareProjectDataForImport(bw, device, nExpectedDataVersion, nLoadedDataVersion);

				LogDebugMsg("Load data from file");
				DataContainer					data = LoadDataFromFile(sFileNameWithPath);

				CheckManufacturerAndApplicationData(device, data);
				// The cache must exist before SaveDataToDatabase, because every TryGetParameter*
				// lookup reads from it.
				InitParameterBlockCache(data);
				LogInfoMsg(sMsgHeader + "Cache initialized");

				if (!SaveDataToDatabase(bw, data, device))
				{
					fErrorDuringImport = true;
					LogErrorMsg("Error while importing data");
					liDebugMsgs.Add("Error while importing data");
				}
			}
			catch (Exception ex)
			{
				fErrorDuringImport = true;
				LogErrorMsg("Error while importing data");
				List<string>			liMessages = CSHelper.GetListOfAllMessagesOfException(ex);
				foreach (string sMsg in liMessages)
					LogErrorMsg(sMsg);
				liDebugMsgs.AddRange(liMessages);
			}

			if (!fErrorDuringImport)
			{
				fSuccess = true;
				LogInfoMsg("Import complete");
			}
			else
			{
				fSuccess = false;
				// liDebugMsgs collects the error messages of this run. The last one becomes
				// LastError.
				if (liDebugMsgs.Count > 0)
					sLastError = liDebugMsgs.ElementAt(liDebugMsgs.Count - 1);
			}
			LogDebugMsg(sMsgHeader + "Work done");

			e.Result = new ImportDataWorkerResult(fSuccess, sLastError);
			LogInfoMsg(sMsgHeader + "Finished");
			ShowDebugMsgNewLine();

			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
		}

		/// <summary>
		/// Only newer data is rejected. Older data passes here and is handled by
		/// PrepareProjectDataForImport.
		/// </summary>
		private void CheckDataVersions(uint _nExpectedDataVersion, uint _nLoadedDataVersion)
		{
			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

			LogDebugMsg("Check data version");
			if (_nLoadedDataVersion > _nExpectedDataVersion)
			{
				LogErrorMsg("Loaded data has different data version! [Expected: {0}; Actual: {1}]", _nExpectedDataVersion, _nLoadedDataVersion);
				throw new InvalidImportDataException(_nLoadedDataVersion);
			}

			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
		}

		/// <summary>
		/// Maps the product version to a data version, for example 1 gives 0 and 3 gives 1.
		/// </summary>
		private uint GetExpectedDataVersion()
		{
			uint								nExpectedDataVersion = 0;

			if (m_bProductVersion >= 2)
				nExpectedDataVersion = 1;

			return nExpectedDataVersion;
		}

		/// <summary>
		/// The reset happens only for the single step from 0 to 1. It runs before the file is
		/// loaded, so values missing from old data keep their defaults instead of the old project
		/// values. A progress value of -2 marks the reset phase.
		/// </summary>
		private void PrepareProjectDataForImport(BackgroundWorker _worker, IDevice _device, uint _nExpectedDataVersion, uint _nLoadedDataVersion)
		{
			if ((_nLoadedDataVersion < _nExpectedDataVersion) && (_nLoadedDataVersion == 0) && (_nExpectedDataVersion == 1))
			{
				LogInfoMsg("Import from previous data version! [Loaded: {0}; ETS project: {1}]", _nLoadedDataVersion, _nExpectedDataVersion);
				LogInfoMsg("Resetting parameters to default");
				_worker.ReportProgress(-2);
				string							sResetParameterValueMessage = ExportImportManager.ResetToDefaultParameterValues(_device, false);
				ShowDebugMsg(sResetParameterValueMessage);
			}
		}

		/// <summary>
		/// Manufacturer and application number must match exactly. A different application version
		/// is accepted only if it is listed in ReplacesVersions. A different fingerprint is only
		/// logged. A null container returns without any check.
		/// </summary>
		private void CheckManufacturerAndApplicationData(IDevice _device, DataContainer _data)
		{
			if (_data == null)
				return;

			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

			bool								fCompatibleDataFound = false;
			IApplicationProgram					ap = _device.Hardware2Program.ApplicationProgram;
			ushort								wExpectedManufacturerId = ap.Manufacturer.KnxManufacturerId;
			ushort								wExpectedApplicationId = ap.ApplicationNumber;
			byte								bExpectedApplicationVersion = ap.ApplicationVersion;
			string								sExpectedApplicationFingerprint = ap.Fingerprint;
			IEnumerable<byte>					liExpectedApplicationVersions = ap.ReplacesVersions;
			DataBlock							db = _data.DataBlock;
			ushort								wManufacturerId = db.ManufacturerId;
			ushort								wApplicationNo = db.ApplicationNo;
			byte								bApplicationVersion = db.ApplicationVersion;
			string								sApplicationFingerprint = db.ApplicationFingerprint;

			LogDebugMsg("Check loaded data");
			if (wManufacturerId == wExpectedManufacturerId)
			{
				if (wApplicationNo == wExpectedApplicationId)
				{
					if (bApplicationVersion == bExpectedApplicationVersion)
					{
						fCompatibleDataFound = true;
						if (sApplicationFingerprint != sExpectedApplicationFingerprint)
							LogInfoMsg("Loaded data has different application fingerprint! [Expected: 0x{0}; Actual: 0x{1}]", sExpectedApplicationFingerprint, sApplicationFingerprint);
					}
					else
					{
						LogInfoMsg("Loaded data has different application version! [Expected: 0x{0:X2}; Actual: 0x{1:X2}]", bExpectedApplicationVersion, bApplicationVersion);
						// An empty ReplacesVersions list means no other version is accepted.
						if (liExpectedApplicationVersions.Count() > 0)
						{
							string				sApplicationVersions = CSHelper.ConvertByteArrayToString( liExpectedApplicationVersions.ToArray(), -1, "0x{0:X2}", " ");
							if (liExpectedApplicationVersions.Contains( bApplicationVersion))
							{
								fCompatibleDataFound = true;
								LogInfoMsg("Loaded data has a compatible application version! [Expected: {0}; Actual: 0x{1:X2}]", sApplicationVersions, bApplicationVersion);
							}
							else
								LogErrorMsg("Loaded data has not a compatible application version! [Expected: {0}; Actual: 0x{1:X2}]", sApplicationVersions, bApplicationVersion);

						}
						else
							LogErrorMsg("No compatible application version found!");
					}
				}
				else
					LogErrorMsg("Loaded data has different application number! [Expected: 0x{0:X4}; Actual: 0x{1:X4}]", wExpectedApplicationId, wApplicationNo);
			}
			else
				LogErrorMsg("Loaded data has different manufacture id! [Expected: 0x{0:X4}; Actual: 0x{1:X4}]", wExpectedManufacturerId, wManufacturerId);

			if (!fCompatibleDataFound)
				throw new InvalidImportDataException(wManufacturerId, wApplicationNo, bApplicationVersion, sApplicationFingerprint);

			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
		}

		private	DataContainer	LoadDataFromFile(string _sFileNameWithPath)
		{
			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

			DataContainer						dc = new DataContainer(_sFileNameWithPath);

			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
			
			return dc;
		}

		/// <summary>
		/// Writes one export value into the project parameter. Number, restriction, color, text and
		/// raw values are written only when they differ from the current value. Date, float, IP
		/// address and time values are always written. Picture and None types count as handled
		/// without any write. It returns false only for types that are not handled or values that
		/// cannot be converted. A parameter missing from the export is logged and still counts as
		/// success.
		/// </summary>
		private bool ProcessParameterForImport(IParameterInstanceRef _pir, ParameterBlock _parameterBlock, bool _fIsModuleParameter,  ref List<string> _liDebugMessages)
		{
			bool								fResult = true;
			bool								fCasteLongException = false;

			bool								fParameterNotFound = false;
			string								sErrorDetails = string.Empty;
			bool								fValueProcessed = false;

			try
			{
				if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeNumber)
				{
					ParameterEntryNumber		paraEntry = _parameterBlock.ParameterEntrysCache.TryGetParameterNumber(_pir.ParameterRef.Id);
					if (paraEntry != null)
					{
						try
						{
							// The cast to long throws if the current value is boxed as another
							// type. That throw is reported as an incompatible value instead of
							// failing the whole import.
							if ((long) _pir.Value != paraEntry.Value) 
								_pir.Value = paraEntry.DatabaseValue;
							
							fValueProcessed = true;
						}
						catch (Exception ex)
						{
							fCasteLongException = true;
							sErrorDetails = string.Format("'{0}'; pir.Value={1}; paraEntry.DatabaseValue={2}", ex.Message, _pir.Value, paraEntry.DatabaseValue);
						}
					}
					else
						fParameterNotFound = true;
				}
				else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeRestriction)
				{
					ParameterEntryRestriction	paraEntry = _parameterBlock.ParameterEntrysCache.TryGetParameterRestriction(_pir.ParameterRef.Id);
					if (paraEntry != null)
					{
						try
						{
							if (System.Convert.ToInt64(_pir.Value) != paraEntry.Value)
								_pir.Value = paraEntry.DatabaseValue;
							
							fValueProcessed = true;
						}
						catch (Exception ex)
						{
							fCasteLongException = true;
							sErrorDetails = string.Format("'{0}'; ExportValue={1}", ex.Message, paraEntry.DatabaseValue);
						}
					}
					else
						fParameterNotFound = true;
				}
				else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeColor)
				{
					ParameterEntryColor			paraEntry = _parameterBlock.ParameterEntrysCache.TryGetParameterColor(_pir.ParameterRef.Id);
					if (paraEntry != null)
					{
						// Color is compared as a 32-bit ARGB int, so two colors that differ only
						// in name compare as equal.
						if (((Color)_pir.Value).ToArgb() != paraEntry.Value)
							_pir.Value = (paraEntry.DatabaseValue);
						
						fValueProcessed = true;
					}
					else
						fParameterNotFound = true;
				}
				else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeText)
				{
					ParameterEntryText			paraEntry = _parameterBlock.ParameterEntrysCache.TryGetParameterText(_pir.ParameterRef.Id);
					if (paraEntry != null)
					{
						if (_pir.Value as string != paraEntry.Value)
							_pir.Value = paraEntry.DatabaseValue;
						
						fValueProcessed = true;
					}
					else
						fParameterNotFound = true;
				}
				else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeRaw)
				{
					ParameterEntryRaw			paraEntry = _parameterBlock.ParameterEntrysCache.TryGetParameterRaw(_pir.ParameterRef.Id);
					if (paraEntry != null)
					{
						if (!CSHelper.ArraysEqual(_pir.Value as byte[], paraEntry.Value, false))
							_pir.Value = paraEntry.DatabaseValue;
						
						fValueProcessed = true;
					}
					else
						fParameterNotFound = true;
				}
				else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeDate)
				{
					ParameterEntryDate			paraEntry = _parameterBlock.ParameterEntrysCache.TryGetParameterDate(_pir.ParameterRef.Id);
					if (paraEntry != null)
					{
						_pir.Value = paraEntry.DatabaseValue;
						
						fValueProcessed = true;
					}
					else
						fParameterNotFound = true;
				}
				else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeFloat)
				{
					ParameterEntryFloat			paraEntry = _parameterBlock.ParameterEntrysCache.TryGetParameterFloat(_pir.ParameterRef.Id);
					if (paraEntry != null)
					{
						_pir.Value = paraEntry.DatabaseValue;
						
						fValueProcessed = true;
					}
					else
						fParameterNotFound = true;
				}
				else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeIPAddress)
				{
					ParameterEntryIPAddress		paraEntry = _parameterBlock.ParameterEntrysCache.TryGetParameterIPAddress(_pir.ParameterRef.Id);
					if (paraEntry != null)
					{
						_pir.Value = paraEntry.DatabaseValue;
						
						fValueProcessed = true;
					}
					else
						fParameterNotFound = true;
				}
				else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeTime)
				{
					ParameterEntryTime			paraEntry = _parameterBlock.ParameterEntrysCache.TryGetParameterTime(_pir.ParameterRef.Id);
					if (paraEntry != null)
					{
						_pir.Value = paraEntry.DatabaseValue;
						
						fValueProcessed = true;
					}
					else
						fParameterNotFound = true;
				}
				else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypePicture)
				{
					fValueProcessed = true;
				}
				else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeNone)
				{
					fValueProcessed = true;
				}
			}
			catch
			{
				LogDebugMsg_Processing_Parameter(_pir, _parameterBlock.ParameterBlockId);
			}

			if (!fValueProcessed) 
			{
				string							sPIRParameterType = _pir.ParameterRef.Parameter.ParameterType.GetType().Name;
				string							sModuleID = (!string.IsNullOrEmpty(_parameterBlock.ParameterBlockId)) ? _parameterBlock.ParameterBlockId : "---";

				if (fParameterNotFound)
				{
					string						sMsg = string.Format("Parameter not found in export data. [Type: '{0}'; Id: '{1}'; ModuleInstanceId: '{2}']", sPIRParameterType, _pir.ParameterRef.Id, sModuleID);
					LogDebugMsg(sMsg);
				}
				else
				{
					fResult = false;
					string						sMsg = string.Format("Parameter from export data not handled. [Type: '{0}'; Id: '{1}'; ModuleInstanceId: '{2}']", sPIRParameterType, _pir.ParameterRef.Id, sModuleID);
					if (fCasteLongException)
						sMsg = string.Format("Parameter from export data is incompatible. [Type: '{0}'; Id: '{1}'; ModuleInstanceId: '{2}'; Details: {3}]", 
							sPIRParameterType, _pir.ParameterRef.Id, sModuleID, sErrorDetails);
				
					LogErrorMsg(sMsg);
				}
			}

			return fResult;
		}

		private bool CheckParameterBlock(IModuleInstance _mi, ParameterBlock _parameterBlock)
		{
			bool								fValid = false;

			// A module matches when its Id agrees with the block id under
			// ExportImportManager.Match_ModuleInstanceIDs. The first matching block wins.
			if (ExportImportManager.Match_ModuleInstanceIDs(_mi.Id, _parameterBlock.ParameterBlockId))
				fValid = true;

			return fValid;
		}

		private ParameterBlock GetParameterBlockOfModulInstance(IModuleInstance _mi, DataContainer _data)
		{
			ParameterBlock						pb = null;

			foreach (ParameterBlock pbExport in _data.DataBlock.ParameterBlock.ParameterBlocks)
			{
				if (CheckParameterBlock(_mi, pbExport))
				{
					pb = pbExport;
					break;
				}
			}

			return pb;
		}

		private void InitParameterBlockCache(DataContainer _data)
		{
			_data.DataBlock.ParameterBlock.InitParameterEntrysCache();
		}
		
		/// <summary>
		/// Writes global parameters first, then the parameters of each module instance. A single
		/// failed parameter makes the result false but does not stop the loop, so the remaining
		/// parameters are still written.
		/// </summary>
		private		bool		SaveDataToDatabase(BackgroundWorker _worker, DataContainer _data, IDevice _device)
		{
			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);
			
			bool					fResult = true;

			DateTime				dtImportBegin = DateTime.MinValue;
			DateTime				dtImportBeginModules = DateTime.MinValue;
			DateTime				dtImportEnd = DateTime.MinValue;

			dtImportBegin = DateTime.Now;

			// Show ParameterRefs (Global parameters)
			uint					nCountAllGlobalParameters = (uint)_device.ParameterInstanceRefs.Count();
			uint					nCountAllModuleParameters = 0;
			uint					nCount = 1;
			uint					nOldProgress = 0;

			int						nCountModulesAll = 0;
			int						nCountModules = 0;

			LogDebugMsg("Global parameters: {0}", nCountAllGlobalParameters);
			_worker.ReportProgress((int)nOldProgress);

			ShowDbgMsgModules(_device, "Before Import of global parameters:");
			List<string>			liDebugMsgs = new List<string>();

			ParameterBlock			parameterBlock = _data.DataBlock.ParameterBlock;
			ShowDebugMsg("Processing global parameters");
			foreach (IParameterInstanceRef pir in _device.ParameterInstanceRefs)
			{
				if (_worker.CancellationPending)
					return false;

				if (!ProcessParameterForImport(pir, parameterBlock, false, ref liDebugMsgs))
					fResult = false;

				nOldProgress = GgfsReportProgress(_worker, nCount, nCountAllGlobalParameters, nOldProgress);
				nCount++;
			}
			ShowDbgMsgModules(_device, "After import of global parameters:");

			dtImportBeginModules = DateTime.Now;
			
			nCountModulesAll = _device.ModuleInstances.Count();
			foreach (IModuleInstance mi in _device.ModuleInstances)
			{
				ParameterBlock		pb = GetParameterBlockOfModulInstance(mi, _data);

				ShowDebugMsg("Processing module parameters {0}", mi.Id);

				nCountAllModuleParameters = (uint) mi.ParameterInstanceRefs.Count();
				nCount = 1;
				// Progress restarts at 0 for each module. The listener tells modules apart by the
				// counters in ImportDataWorkerProgress.
				nOldProgress = 0;

				nCountModules++;
				
				if (pb != null)
				{
					_worker.ReportProgress((int)nOldProgress, new ImportDataWorkerProgress( nCountModulesAll, nCountModules));
					foreach (IParameterInstanceRef pir in mi.ParameterInstanceRefs)
					{
						if (_worker.CancellationPending)
							return false;

						if (!ProcessParameterForImport(pir, pb, true, ref liDebugMsgs))
							fResult = false;

						nOldProgress = GgfsReportProgress(_worker, nCount, nCountAllModuleParameters, nOldProgress, nCountModules, nCountModulesAll);
						nCount++;
					}
				}
				else
				{
					// A module without a matching block in the export keeps its current values,
					// and the import is marked as failed.
					fResult = false;
					m_log.Error("No ParameterBlock for ModuleInstance '{0}' found", mi.Id);
					ShowDebugMsg("Error: No ParameterBlock for ModuleInstance '{0}' found", mi.Id);
				}
			}

			dtImportEnd = DateTime.Now;
			
			CalculateAndShowPerformanceInfoImport(dtImportBegin, dtImportBeginModules, dtImportEnd);
			
			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
			
			return fResult;
		}

		/// <summary>
		/// Reports progress only when it rises by at least one percent, which limits how many
		/// events reach the UI. For example, with 1000 parameters a report goes out roughly every
		/// 10 parameters. It returns the last reported value, which the caller must pass back in.
		/// </summary>
		private uint GgfsReportProgress(BackgroundWorker _worker, uint _nCount, uint _nCountAll, uint _nOldProgress, int _nActModule = 0, int _nCountModules = 0)
		{
			uint						nOnePercent = 1;
			uint						nNewProgress = CSHelper.CalculatePercentValue(_nCount, _nCountAll);
			if (nNewProgress >= (_nOldProgress + nOnePercent))
			{
				_worker.ReportProgress((int)nNewProgress, new ImportDataWorkerProgress( _nCountModules, _nActModule));
				return nNewProgress;
			}

			return _nOldProgress;
		}

		private void FireDebugMessageEvent(DebugMessageEventArgs e)
		{
			DebugMessageEvent?.Invoke(this, e);
		}

		protected void LogDebugMsg(string _sFormat, params object[] _obj)
		{
			m_log.Debug(_sFormat, _obj);
			ShowDebugMsg(_sFormat, _obj);
		}

		private void LogErrorMsg(string _sFormat, params object[] _obj)
		{
			m_log.Error(_sFormat, _obj);
			ShowDebugMsg(_sFormat, _obj);
		}

		private void LogInfoMsg(string _sFormat, params object[] _obj)
		{
			m_log.Info(_sFormat, _obj);
			ShowDebugMsg(_sFormat, _obj);
		}

		private void ShowDebugMsg(string _sFormat, params object[] _obj)
		{
		}

		private void ShowDbgMsgModules(IDevice _device, string _sHint)
		{
		}

		private void LogDebugMsg_Processing_Parameter(IParameterInstanceRef _pir, string _sModuleInstanceID = null)
		{
			string								sPIRParameterType = _pir.ParameterRef.Parameter.ParameterType.GetType().Name;
			string								sModuleID = (!string.IsNullOrEmpty(_sModuleInstanceID)) ? _sModuleInstanceID : "---";
			string								sMsg = string.Format("Processing parameter: [Type: '{0}'; Parameter id: '{1}'; ModuleInstanceId: '{2}']", sPIRParameterType, _pir.ParameterRef.Id, sModuleID);
			LogDebugMsg(sMsg);
		}

		private void ShowDebugMsg_Processing_Parameter(IParameterInstanceRef _pir, string _sModuleInstanceID = null)
		{
			string								sPIRParameterType = _pir.ParameterRef.Parameter.ParameterType.GetType().Name;
			string								sModuleID = (!string.IsNullOrEmpty(_sModuleInstanceID)) ? _sModuleInstanceID : "---";
			string								sMsg = string.Format("Processing parameter: [Type: '{0}'; Parameter id: '{1}'; ModuleInstanceId: '{2}']", sPIRParameterType, _pir.ParameterRef.Id, sModuleID);
			ShowDebugMsg(sMsg);
		}

		private void CalculateAndShowPerformanceInfoImport(DateTime _dtImportBegin, DateTime _dtImportBeginModules, DateTime _dtImportEnd)
		{
		}

		private void ShowDebugMsgNewLine()
		{
			ShowDebugMsg(string.Empty);
		}
	}
	
	/// <summary>
	/// Immutable input for one import run. Project is carried along but is not read by the worker.
	/// </summary>
	public class ImportDataWorkerArgs
	{
		// Property


		public IDevice					Device
		{
			get { return m_device; }
		}

		public IProject					Project
		{
			get { return m_project; }
		}

		public string					FileNameWithPath
		{
			get { return m_sFileNameWithPath; }
		}
		
		// Instance


		private IDevice					m_device;
		private IProject				m_project;
		private	string					m_sFileNameWithPath;

		
		public ImportDataWorkerArgs(IDevice _device, IProject _project, string _sFileNameWithPath)
		{
			m_device = _device;
			m_project = _project;
			m_sFileNameWithPath = _sFileNameWithPath;
		}
	}

	/// <summary>
	/// Immutable outcome of one import run, handed back through DoWorkEventArgs.Result.
	/// </summary>
	public class ImportDataWorkerResult
	{
		// Property

		public bool					Success
		{
			get { return m_fSuccess; }
		}

		public string				LastError
		{
			get { return m_sLastError; }
		}


		// Instance

		private bool				m_fSuccess;
		private	string				m_sLastError;
		
		public ImportDataWorkerResult(bool _fSuccess, string _sLastError)
		{
			m_fSuccess = _fSuccess;
			m_sLastError = _sLastError;
		}
	}
}
