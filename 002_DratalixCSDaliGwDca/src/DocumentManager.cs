/*
 * Builds a MigraDoc document that describes one gateway device and renders it to a PDF file. The
 * document has a cover section with project, device and legend tables, then one section per
 * lighting bus listing groups, single lamps, unassigned lamps, sensor channels and unassigned
 * sensors. The constructor stores the first bus's managers and reads the product version once.
 * InitSecondDaliSystem and the two InitDaliSensors methods add optional managers: these decide
 * whether a second bus section exists and supply the sensor data. CreateAndSaveDocument is the
 * only entry that builds anything; it creates document, header, footer and sections, fills them,
 * renders, saves and then drops the document again. Every table cell passes through
 * AddParagraphToCell, which clones the paragraph and shortens any word wider than its cell.
 */
using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Helper;
using Dratalix.CS.Extensions;
using Dratalix.Knx.Ets.Sdk.Project;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.Rendering;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Dratalix.CS.DaliGwDca
{

public class DocumentManager : DisposableBase, IDocumentManager, ICanFireDebugMsgEvent
{
   #region constants
   /// <summary>
   /// Space and minus are the points after which cell text may be split;
   /// CheckParagraphTextSizeAndTruncate hands both to SplitStringAndKeepSeparator, so a too-wide
   /// cell is shortened word by word rather than as one string.
   /// </summary>
   private const char cSPACE = ' ';
   private const char cMINUS = '-';
   #endregion constant


   #region members
   /// <summary>
   /// Receives Start and End debug lines from the init and save methods, and every message passed
   /// to LogDebugMsg.
   /// </summary>
   private readonly ILogger m_log;
   
   /// <summary>
   /// Project whose name fills the first row of the common info table and which GetDefaultFileName
   /// passes on for the suggested file name.
   /// </summary>
   private readonly IProject m_project;

   /// <summary>
   /// ETS data object of communication device.
   /// </summary>
   private IDevice m_device;
   /// <summary>
   /// Database manager with loaded database.
   /// </summary>
   private IDatabaseManager m_databaseManager;

   /// <summary>
   /// Document being built. It is non-null only between CreateAndInitDocument and ResetDocument,
   /// and every table builder hands it to AddParagraphToCell so fonts can be looked up in its
   /// styles.
   /// </summary>
   private Document m_ConfigDocument;
   /// <summary>
   /// Header and footer templates. CreateSection clones them into each section, so both must be
   /// built before the first section is created.
   /// </summary>
   private HeaderFooter m_Header;
   private HeaderFooter m_Footer;
   /// <summary>
   /// Folder named Images next to the plug-in assembly; MakeImagePath joins file names to it for
   /// the header logo and the state symbols.
   /// </summary>
   private readonly string m_sImagePath;

   /// <summary>
   /// Read once in the constructor. Any value of 2 or more adds the sensor legends to the cover and
   /// the sensor part to every bus section; lower values leave all sensor managers unused.
   /// </summary>
   private byte m_bProductVersion;

   /// <summary>
   /// First section added to the document, so its content (heading, common info, device info,
   /// legends) starts the PDF.
   /// </summary>
   private Section m_SectionCover;

   /// <summary>
   /// Section for the first bus. GetSectionForDaliSystem maps EnumDaliSystem.Dali1 to it, just as
   /// the other getters map Dali1 to the first-bus managers.
   /// </summary>
   private Section m_SectionDali1;
   // soft virtual devices
   private readonly IDaliVirtualDeviceManager m_VirtualDaliDeviceManager1;
   // real objects
   private readonly IDaliRealDeviceManager m_RealDaliDeviceManager1;

   /// <summary>
   /// Stay null until InitDaliSensorsOfFirstDaliSystem supplies them; the sensor tables of the
   /// first bus use them directly.
   /// </summary>
   private IDaliSensorChannelManager m_daliSensorChannelManager1;
   private IDaliRealSensorManager m_daliRealSensorManager1;

   // second dali system
   private Section m_SectionDali2;

   /// <summary>
   /// Set only through InitSecondDaliSystem; HasSecondDaliSystem checks exactly these two fields to
   /// decide whether a second bus section is built.
   /// </summary>
   private IDaliVirtualDeviceManager m_VirtualDaliDeviceManager2; //!< Object for managing the virtual dali addresses of the second system.
   private IDaliRealDeviceManager m_RealDaliDeviceManager2; //!< Object for managing the real dali devices of the second system.

   /// <summary>
   /// Sensor managers of the second bus. They are set only by InitDaliSensorsOfSecondDaliSystem and
   /// read only when the second bus reports sensors.
   /// </summary>
   private IDaliSensorChannelManager m_daliSensorChannelManager2;
   private IDaliRealSensorManager m_daliRealSensorManager2;
   #endregion members


   #region properties
   /// <summary>
   /// Device whose name, product and addresses fill the header, the cover tables and the default
   /// file name. It is read while the document is built, so a new value takes effect on the next
   /// CreateAndSaveDocument.
   /// </summary>
   public IDevice Device
   {
      get { return m_device; }
      set { m_device = value; }
   }

   public IProject Project => m_project;

   private bool HasSecondDaliSystem
   {
      // True only when both second-bus device managers are stored. CreateAndInitDocument and
      // CreateDocumentContent both test it, so the second section is always created and filled
      // together. The single & evaluates both sides but gives the same result as && here.
      get { return ((m_VirtualDaliDeviceManager2 != null) & (m_RealDaliDeviceManager2 != null)); }
   }
   #endregion properties


   #region events
   /// <summary>
   /// Raised only through FireDebugMessageEvent; handlers receive this manager as sender.
   /// </summary>
   public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;
   #endregion events


   #region construction and destruction
   /// <summary>
   /// All six arguments are required; each null raises ArgumentNullException before any field is
   /// set. The sensor managers and the second-bus managers start null and can be added later by the
   /// Init methods. The image folder and product version are fixed here, and ResetDocument leaves
   /// every document field null until CreateAndSaveDocument runs.
   /// </summary>
   public DocumentManager(ILogger _log, IProject _project, IDevice _device, IDatabaseManager _databaseManager,
                          IDaliVirtualDeviceManager _virtualDaliDeviceManager1, IDaliRealDeviceManager _realDaliDeviceManager1)
   {
      // Arguments validation

      // check reference argument
      if (_log == null)
      {
         throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
      }
      // check reference argument
      if (_project == null)
      {
         throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_project)));
      }
      if (_device == null)
      {
         throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_device)));
      }
      // check reference argument
      if (_databaseManager == null)
      {
         throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_databaseManager)));
      }
      // check reference argument
      if (_virtualDaliDeviceManager1 == null)
      {
         throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_virtualDaliDeviceManager1)));
      }
      // check reference argument
      if (_realDaliDeviceManager1 == null)
      {
         throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_realDaliDeviceManager1)));
      }


      // Initialize members
      m_log = _log;
      m_project = _project;
      m_device = _device;
      m_databaseManager = _databaseManager;

      m_VirtualDaliDeviceManager1 = _virtualDaliDeviceManager1;
      m_RealDaliDeviceManager1 = _realDaliDeviceManager1;

      // optional
      m_daliSensorChannelManager1 = null;
      m_daliRealSensorManager1 = null;

      // optional for second dali system only
      m_VirtualDaliDeviceManager2 = null;
      m_RealDaliDeviceManager2 = null;

      // optional for second dali system only
      m_daliSensorChannelManager2 = null;
      m_daliRealSensorManager2 = null;

      // Images are looked up beside the assembly, not in the working directory, so the symbols are
      // found wherever the tool is started from.
      m_sImagePath = Path.Combine(CSHelper.GetDirectoryFromAssembly(), "Images");
      // Cached here because FillCover and FillDaliSystem both branch on it for every report.
      m_bProductVersion = m_databaseManager.GetProductVersion();

      // Starts with no document objects; they exist only while CreateAndSaveDocument runs.
      ResetDocument();
   }
   #endregion construction and destruction


   #region init method
   /// <summary>
   /// Must run before CreateAndSaveDocument whenever the product version is 2 or more and the first
   /// bus has sensors enabled, because the sensor tables of that bus call these managers directly.
   /// Calling it again simply replaces the stored references.
   /// </summary>
   public void InitDaliSensorsOfFirstDaliSystem(IDaliSensorChannelManager _daliSensorChannelManager, IDaliRealSensorManager _daliRealSensorManager)
   {
      // Arguments validation

      // check reference argument
      if (_daliSensorChannelManager == null)
      {
         throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliSensorChannelManager)));
      }
      // check reference argument
      if (_daliRealSensorManager == null)
      {
         throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealSensorManager)));
      }


      // Log
      m_log.Debug("Function '{0}.{1}(...)' Start", new object[] { GetType().Name, new StackFrame().GetMethod().Name });

      // only set references
      m_daliSensorChannelManager1 = _daliSensorChannelManager;
      m_daliRealSensorManager1 = _daliRealSensorManager;

      // Log
      m_log.Debug("Function '{0}.{1}(...)' End", new object[] { GetType().Name, new StackFrame().GetMethod().Name });
   }

   /// <summary>
   /// Counterpart for the second bus. It only matters once InitSecondDaliSystem has been called,
   /// since the second bus section is not built otherwise.
   /// </summary>
   public void InitDaliSensorsOfSecondDaliSystem(IDaliSensorChannelManager _daliSensorChannelManager, IDaliRealSensorManager _daliRealSensorManager)
   {
      // Arguments validation

      // check reference argument
      if (_daliSensorChannelManager == null)
      {
         throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliSensorChannelManager)));
      }
      // check reference argument
      if (_daliRealSensorManager == null)
      {
         throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealSensorManager)));
      }

      // Log
      m_log.Debug("Function '{0}.{1}(...)' Start", new object[] { GetType().Name, new StackFrame().GetMethod().Name });

      // only set references
      m_daliSensorChannelManager2 = _daliSensorChannelManager;
      m_daliRealSensorManager2 = _daliRealSensorManager;

      // Log
      m_log.Debug("Function '{0}.{1}(...)' End", new object[] { GetType().Name, new StackFrame().GetMethod().Name });
   }

   /// <summary>
   /// Makes HasSecondDaliSystem true, so the next CreateAndSaveDocument adds and fills a second bus
   /// section. Sensor managers for that bus are not set here; InitDaliSensorsOfSecondDaliSystem
   /// must also be called when sensors of that bus are reported.
   /// </summary>
   public void InitSecondDaliSystem(IDaliVirtualDeviceManager _virtualDaliDeviceManager2, IDaliRealDeviceManager _realDaliDeviceManager2)
   {
      // check reference argument
      if (_virtualDaliDeviceManager2 == null)
      {
         throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_virtualDaliDeviceManager2)));
      }
      // check reference argument
      if (_realDaliDeviceManager2 == null)
      {
         throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_realDaliDeviceManager2)));
      }

      // store references
      m_VirtualDaliDeviceManager2 = _virtualDaliDeviceManager2;
      m_RealDaliDeviceManager2 = _realDaliDeviceManager2;
   }
   #endregion method


   #region Dispose
   /// <summary>
   /// Dispose.
   /// </summary>
   /// <param name="_fDisposing"></param>
   protected override void Dispose(bool _fDisposing)
   {
      // Repeated Dispose calls return at once, so disposing twice is harmless.
      if (Disposed)
      {
         return;
      }

      if (_fDisposing)
      {
         // Dispose managed resources
         if (m_ConfigDocument != null)
         {
            // Releasing the document only drops the reference so it can be collected.
            m_ConfigDocument = null;
         }
      }

      // Call the Dispose() of the base class
      base.Dispose(_fDisposing); // must be the last statement
   }
   #endregion Dispose


   #region dali methods
   /// <summary>
   /// Do everything for init.
   /// </summary>
   public void Init()
   {
   }

   #endregion methods


   #region document helpers (general)
   /// <summary>
   /// The new document gets its styles from Styles.DefineStyles before anything is added. The
   /// builders refer to styles only by name, and CheckParagraphTextSizeAndTruncate looks those
   /// names up in this document's Styles, falling back to Normal when a name is not found.
   /// </summary>
   private Document CreateDocument()
   {
      Document ConfigDocument = new Document();
      Styles.DefineStyles(ConfigDocument);

      return ConfigDocument;
   }

   /// <summary>
   /// Each section gets its own clone of the shared header and footer, so no HeaderFooter object is
   /// shared between sections. The section is appended to the document at once, so sections appear
   /// in the PDF in the order they are created: cover, first bus, second bus.
   /// </summary>
   private Section CreateSection()
   {
      Section section = new Section();
      section.Headers.Primary = m_Header.Clone();
      section.Footers.Primary = m_Footer.Clone();
      // All sections use the same 25 mm top margin.
      section.PageSetup.TopMargin = "25mm";

      m_ConfigDocument.Add(section);
      return section;
   }

   private void CreateHeadline(Section _section, string _sHeadline, string _sStyle)
   {
      _section.AddParagraph(_sHeadline, _sStyle);
   }

   /// <summary>
   /// The header is a one-row table with columns of 135, 5 and 20 mm, 160 mm in all: text left, an
   /// empty spacer cell in the middle and the logo right. The row is bottom-aligned, so the text
   /// sits level with the lower edge of the 8.5 mm image.
   /// </summary>
   private HeaderFooter CreateHeader(string _sHeaderText, string _sHeaderImage)
   {
      HeaderFooter oHeader = new HeaderFooter();
      Table oTableHead = new Table();
      oTableHead.AddColumn("135mm").Format.Alignment = ParagraphAlignment.Left;
      oTableHead.AddColumn("5mm").Format.Alignment = ParagraphAlignment.Center;
      oTableHead.AddColumn("20mm").Format.Alignment = ParagraphAlignment.Right;

      Row oRow = oTableHead.AddRow();
      oRow.VerticalAlignment = VerticalAlignment.Bottom;

      Paragraph oPxLeft = new Paragraph();
      oPxLeft.Format.Alignment = ParagraphAlignment.Left;
      oPxLeft.AddText(_sHeaderText);
      oRow.Cells[0].Add(oPxLeft.Clone());

      Paragraph oPxCenter = new Paragraph();
      oPxCenter.Format.Alignment = ParagraphAlignment.Center;
      oPxCenter.AddText(string.Empty);
      oRow.Cells[1].Add(oPxCenter.Clone());

      Paragraph oPxRight = new Paragraph();
      oPxRight.Format.Alignment = ParagraphAlignment.Right;
      // Image path is built from the images folder; the file itself is only opened when the
      // document is rendered.
      Image oImg1 = oPxRight.AddImage(MakeImagePath(_sHeaderImage));
      oImg1.Height = "8.5mm";
      oRow.Cells[2].Add(oPxRight.Clone());

      oHeader.Add(oTableHead);

      return oHeader;
   }

   /// <summary>
   /// The footer has three equal 53 mm cells holding date, time and page numbers. The fields hold
   /// no value yet; MigraDoc fills them during rendering, so the date and time are those of
   /// rendering, and for example page 3 of 7 shows as 3/7.
   /// </summary>
   private HeaderFooter CreateFooter()
   {
      HeaderFooter oFooter = new HeaderFooter();
      Table oTableFoot = new Table();
      oTableFoot.AddColumn("53mm").Format.Alignment = ParagraphAlignment.Left;
      oTableFoot.AddColumn("53mm").Format.Alignment = ParagraphAlignment.Center;
      oTableFoot.AddColumn("53mm").Format.Alignment = ParagraphAlignment.Right;

      Row oRow = oTableFoot.AddRow();

      Paragraph oPxLeft = new Paragraph();
      oPxLeft.Format.Alignment = ParagraphAlignment.Left;
      // Same date format as the print date in the common info table, so the footer and the cover
      // show identical date text.
      oPxLeft.AddDateField("dd. MMMMMMMMMMMMMMMMMMMM yyyy");
      oRow.Cells[0].Add(oPxLeft.Clone());

      Paragraph oPxCenter = new Paragraph();
      oPxCenter.Format.Alignment = ParagraphAlignment.Center;
      oPxCenter.AddDateField("HH:mm");
      oRow.Cells[1].Add(oPxCenter.Clone());

      Paragraph oPxRight = new Paragraph();
      oPxRight.Format.Alignment = ParagraphAlignment.Right;
      oPxRight.AddPageField();
      oPxRight.AddText("/");
      oPxRight.AddNumPagesField();
      oRow.Cells[2].Add(oPxRight.Clone());

      oFooter.Add(oTableFoot);

      return oFooter;
   }

   #region document helpers (paragraph / text)
   /// <summary>
   /// Wraps the text in a single Text element as the first element.
   /// CheckParagraphTextSizeAndTruncate needs exactly that shape to measure and shorten the
   /// content.
   /// </summary>
   private Paragraph StringToParagraph(string _sText, string _sStyle)
   {
      Paragraph paragraph = new Paragraph();
      paragraph.Style = _sStyle;

      Text text = new Text(_sText);
      paragraph.Add(text);

      return paragraph;
   }

   /// <summary>
   /// Puts each string on its own line, with a line break between items and none after the last.
   /// For example, a lamp name followed by its assigned name gives the first name, a break, then
   /// the second. Only the first Text element is checked later for width, so only the first line
   /// can be shortened.
   /// </summary>
   private Paragraph StringListToParagraph(List<string> _liStrings, string _sStyle)
   {
      Paragraph paragraph = new Paragraph();
      paragraph.Style = _sStyle;

      int nIndex = 0;
      foreach (string sString in _liStrings)
      {
         nIndex++;

         Text text = new Text(sString);
         paragraph.Add(text);

         if (nIndex < _liStrings.Count)
         {
            paragraph.AddLineBreak();
         }
      }

      return paragraph;
   }

   /// <summary>
   /// The paragraph holds a date field rather than text, so it shows the time of rendering and is
   /// never shortened, because its first element is not a Text.
   /// </summary>
   private Paragraph DateTimeToParagraph(string _sFormat, string _sStyle)
   {
      Paragraph paragraph = new Paragraph();
      paragraph.Style = _sStyle;

      paragraph.AddDateField(_sFormat);

      return paragraph;
   }
   #endregion methods

   #region document helpers (paragraph / symbols)
   /// <summary>
   /// Gives the legend text for each commissioning state: commissioned, commissioning required (the
   /// assigned text) or not commissioned (the not-assigned text). Any other value throws
   /// InvalidEnumArgumentException, so the placeholder text is never returned.
   /// </summary>
   private Paragraph CommissioningStateToTextParagraph(EnumDaliDeviceCommissioningState _eCommissioningState, string _sStyle)
   {
      string sText = " ???";
      switch (_eCommissioningState)
      {
         case EnumDaliDeviceCommissioningState.dcsCommissioned:
            {
               sText = Properties.Resources.sToolTipCommissioned;
               break;
            }


         case EnumDaliDeviceCommissioningState.dcsCommissioningRequired:
            {
               sText = Properties.Resources.sToolTipAssigned;
               break;
            }


         case EnumDaliDeviceCommissioningState.dcsNotCommissioned:
            {
               sText = Properties.Resources.sToolTipNotAssigned;
               break;
            }


         default:
            {
               throw new InvalidEnumArgumentException(nameof(_eCommissioningState), (int)_eCommissioningState, typeof(EnumDaliDeviceCommissioningState));
            }
      }

      Paragraph paragraph = new Paragraph();
      paragraph.Style = _sStyle;

      paragraph.AddText(sText);

      return paragraph;
   }

   /// <summary>
   /// Pairs each state with a 3 mm symbol and a short sign: commissioned gives Commissioned.png and
   /// +, commissioning required gives Assigned.png and /, not commissioned gives
   /// NotCommissioned.png and -. The device and sensor state helpers use the same three images, so
   /// the legend built from this method also explains their symbols.
   /// </summary>
   private Paragraph CommissioningStateToImageParagraph(EnumDaliDeviceCommissioningState _eCommissioningState, string _sStyle)
   {
      string sText = " ???";
      string sImagePath = MakeImagePath("DocumentationLogo.png");
      switch (_eCommissioningState)
      {
         case EnumDaliDeviceCommissioningState.dcsCommissioned:
            {
               sImagePath = MakeImagePath("Commissioned.png");
               sText = @" +";
               break;
            }


         case EnumDaliDeviceCommissioningState.dcsCommissioningRequired:
            {
               sImagePath = MakeImagePath("Assigned.png");
               sText = @" /";
               break;
            }


         case EnumDaliDeviceCommissioningState.dcsNotCommissioned:
            {
               sImagePath = MakeImagePath("NotCommissioned.png");
               sText = " -";
               break;
            }


         default:
            {
               throw new InvalidEnumArgumentException(nameof(_eCommissioningState), (int)_eCommissioningState, typeof(EnumDaliDeviceCommissioningState));
            }
      }

      Paragraph paragraph = new Paragraph();
      paragraph.Style = _sStyle;

      // The image is the first element, so CheckParagraphTextSizeAndTruncate finds no leading Text
      // and never shortens a state cell.
      Image image = paragraph.AddImage(sImagePath);
      image.Height = "3mm";

      // The sign after the image keeps the state readable in black and white or when copied as
      // text.
      paragraph.AddText(sText);

      return paragraph;
   }

   /// <summary>
   /// A commissioned device always reports commissioned, whatever its assignment. Otherwise the
   /// assignment decides: not assigned gives the not-assigned text, assigned gives the assigned
   /// text. Any other device state throws.
   /// </summary>
   public Paragraph DeviceStateToTextParagraph(EnumDaliDeviceState _eDeviceState, EnumDaliDeviceCommissioningState _eCommissioningState, string _sStyle)
   {
      string sText = " ???";
      switch (_eDeviceState)
      {
         case EnumDaliDeviceState.dsNotAssigned:
            {
               if (_eCommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioned)
               {
                  sText = Properties.Resources.sToolTipCommissioned;
               }
               else
               {
                  sText = Properties.Resources.sToolTipNotAssigned;
               }

               break;
            }


         case EnumDaliDeviceState.dsAssigned:
            {
               if (_eCommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioned)
               {
                  sText = Properties.Resources.sToolTipCommissioned;
               }
               else
               {
                  sText = Properties.Resources.sToolTipAssigned;
               }

               break;
            }


         default:
            {
               throw new InvalidEnumArgumentException(nameof(_eDeviceState), (int)_eDeviceState, typeof(EnumDaliDeviceState));
            }
      }

      Paragraph paragraph = new Paragraph();
      paragraph.Style = _sStyle;

      paragraph.AddText(sText);

      return paragraph;
   }

   /// <summary>
   /// Same decision as DeviceStateToTextParagraph, shown as symbols. Any commissioned device gives
   /// +; assigned but not commissioned gives /; not assigned and not commissioned gives -. For
   /// example, dsAssigned with dcsCommissioningRequired yields Assigned.png and /.
   /// </summary>
   public Paragraph DeviceStateToImageParagraph(EnumDaliDeviceState _eDeviceState, EnumDaliDeviceCommissioningState _eCommissioningState, string _sStyle)
   {
      string sText = " ???";
      string sImagePath = MakeImagePath("DocumentationLogo.png");
      switch (_eDeviceState)
      {
         case EnumDaliDeviceState.dsNotAssigned:
            {
               if (_eCommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioned)
               {
                  sImagePath = MakeImagePath("Commissioned.png");
                  sText = @" +";
               }
               else
               {
                  sImagePath = MakeImagePath("NotCommissioned.png");
                  sText = " -";
               }

               break;
            }


         case EnumDaliDeviceState.dsAssigned:
            {
               if (_eCommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioned)
               {
                  sImagePath = MakeImagePath("Commissioned.png");
                  sText = @" +";
               }
               else
               {
                  sImagePath = MakeImagePath("Assigned.png");
                  sText = @" /";
               }
               
               break;
            }


         default:
            {
               throw new InvalidEnumArgumentException(nameof(_eDeviceState), (int)_eDeviceState, typeof(EnumDaliDeviceState));
            }
      }

      Paragraph paragraph = new Paragraph();
      paragraph.Style = _sStyle;

      Image image = paragraph.AddImage(sImagePath);
      image.Height = "3mm";

      paragraph.AddText(sText);

      return paragraph;
   }

   /// <summary>
   /// Legend text for the three sensor assignment states; any other value throws
   /// InvalidEnumArgumentException.
   /// </summary>
   private Paragraph SensorAssignmentStateToTextParagraph(EnumDaliSensorAssignmentState _eSensorAssignmentState, string _sStyle)
   {
      string sText = " ???";
      switch (_eSensorAssignmentState)
      {
         case EnumDaliSensorAssignmentState.dasAssigned:
            {
               sText = Properties.Resources.sToolTipSensorAssignmentStateAssigned;
               break;
            }


         case EnumDaliSensorAssignmentState.dasPartiallyAssigned:
            {
               sText = Properties.Resources.sToolTipSensorAssignmentStatePartiallyAssigned;
               break;
            }


         case EnumDaliSensorAssignmentState.dasNotAssigned:
            {
               sText = Properties.Resources.sToolTipSensorAssignmentStateNotAssigned;
               break;
            }


         default:
            {
               throw new InvalidEnumArgumentException(nameof(_eSensorAssignmentState), (int)_eSensorAssignmentState, typeof(EnumDaliSensorAssignmentState));
            }
      }

      Paragraph paragraph = new Paragraph();
      paragraph.Style = _sStyle;

      paragraph.AddText(sText);

      return paragraph;
   }

   /// <summary>
   /// Reuses the device symbols for sensors: fully assigned gives Commissioned.png and +, partially
   /// assigned gives Assigned.png and /, not assigned gives NotCommissioned.png and -.
   /// </summary>
   private Paragraph SensorAssignmentStateToImageParagraph(EnumDaliSensorAssignmentState _eSensorAssignmentState, string _sStyle)
   {
      string sText = " ???";
      string sImagePath = MakeImagePath("DocumentationLogo.png");
      switch (_eSensorAssignmentState)
      {
         case EnumDaliSensorAssignmentState.dasAssigned:
            {
               sImagePath = MakeImagePath("Commissioned.png");
               sText = @" +";
               break;
            }


         case EnumDaliSensorAssignmentState.dasPartiallyAssigned:
            {
               sImagePath = MakeImagePath("Assigned.png");
               sText = @" /";
               break;
            }


         case EnumDaliSensorAssignmentState.dasNotAssigned:
            {
               sImagePath = MakeImagePath("NotCommissioned.png");
               sText = " -";
               break;
            }


         default:
            {
               throw new InvalidEnumArgumentException(nameof(_eSensorAssignmentState), (int)_eSensorAssignmentState, typeof(EnumDaliSensorAssignmentState));
            }
      }

      Paragraph paragraph = new Paragraph();
      paragraph.Style = _sStyle;

      Image image = paragraph.AddImage(sImagePath);
      image.Height = "3mm";

      paragraph.AddText(sText);

      return paragraph;
   }
   #endregion document helpers (paragraph / symbols)

   #region document helpers(table)
   /// <summary>
   /// Builds a table with one left-aligned column per size string and one row per inner list.
   /// Values beyond the column count are dropped, and a shorter list leaves the trailing cells
   /// empty. Every cell goes through AddParagraphToCell with m_ConfigDocument, so the document must
   /// already exist when this runs.
   /// </summary>
   private Table CreateStringTable(List<string> _liColumnSizes, Color _colBorder, List<List<string>> _liContent, bool _fHasHeadline, bool _fKeepTogether=false)
   {
      Table oTableGeneral = new Table();
      oTableGeneral.Borders.Color = _colBorder;
      oTableGeneral.KeepTogether = _fKeepTogether;

      // now initialize the table
      foreach (string sSize in _liColumnSizes)
      {
         oTableGeneral.AddColumn(sSize).Format.Alignment = ParagraphAlignment.Left;
      }

      // now add the rows
      foreach (List<string> liRow in _liContent)
      {
         Row oRow = oTableGeneral.AddRow();
         int nIndex = 0;
         foreach (string sContent in liRow)
         {
            if (nIndex < oTableGeneral.Columns.Count)
            {
               Paragraph oPx = new Paragraph();
               oPx.Format.Alignment = ParagraphAlignment.Left;

               Text oText = new Text(sContent);
               oPx.Add(oText);

               AddParagraphToCell(m_ConfigDocument, oRow, nIndex, oPx);

               nIndex++;
            }
         }
      }
      
      // With a headline, only row 0 is shaded. Empty content gives a table with no rows and no
      // shading.
      if ((_fHasHeadline == true) && (oTableGeneral.Rows.Count > 0))
      {
         oTableGeneral.Rows[0].Shading.Color = DocumentConstants.clTABLE_HEADLINE_BACKGROUND;
      }

      // KeepWith on the first row holds all following rows on its page; for example, the eight-row
      // device table gets KeepWith 7. A one-row table needs nothing, hence the check for at least
      // two rows.
      if ((_fKeepTogether == true) && (oTableGeneral.Rows.Count >= 2))
      {
         oTableGeneral.Rows[0].KeepWith = ((oTableGeneral.Rows.Count) - 1);
      }

      return oTableGeneral;
   }

   /// <summary>
   /// Same layout rules as CreateStringTable, but the caller supplies finished paragraphs, so cells
   /// can hold images, date fields and line breaks.
   /// </summary>
   private Table CreateParagraphTable(List<string> _liColumnSizes, Color _colBorder, List<List<Paragraph>> _liContent, bool _fHasHeadline, bool _fKeepTogether=false)
   {
      Table oTableGeneral = new Table();
      oTableGeneral.Borders.Color = _colBorder;
      oTableGeneral.KeepTogether = _fKeepTogether;

      // now initialize the table
      foreach (string sSize in _liColumnSizes)
      {
         oTableGeneral.AddColumn(sSize).Format.Alignment = ParagraphAlignment.Left;
      }

      // now add the rows
      foreach (List<Paragraph> liRow in _liContent)
      {
         Row oRow = oTableGeneral.AddRow();
         int nIndex = 0;
         foreach (Paragraph paragraph in liRow)
         {
            if (nIndex < oTableGeneral.Columns.Count)
            {
               AddParagraphToCell(m_ConfigDocument, oRow, nIndex, paragraph);

               nIndex++;
            }
         }
      }

      if ((_fHasHeadline == true) && (oTableGeneral.Rows.Count > 0))
      {
         oTableGeneral.Rows[0].Shading.Color = DocumentConstants.clTABLE_HEADLINE_BACKGROUND;
      }

      if ((_fKeepTogether == true) && (oTableGeneral.Rows.Count >= 2))
      {
         oTableGeneral.Rows[0].KeepWith = ((oTableGeneral.Rows.Count) - 1);
      }

      return oTableGeneral;
   }
   #endregion document helper (table)
   #endregion document helpers (general)


   #region document helpers (and methods) for 4 general tables
   #region table for common info
   /// <summary>
   /// Three label/value rows: project name, print date and print time. Date and time are MigraDoc
   /// fields, so they show the moment of rendering rather than the moment this method runs.
   /// </summary>
   private List<List<Paragraph>> GetCommomInfoContent()
   {
      List<List<Paragraph>> liContent = new List<List<Paragraph>>();

      // project name (and name of ets file)
      String sName = Properties.Resources.sDocTxtProject + ":";
      string sValue = m_project.Name;
      Paragraph oPxName = StringToParagraph(sName, "TextBoldSpaced1");
      Paragraph oPxValue = StringToParagraph(sValue, "TextSpaced1");

      liContent.Add(new List<Paragraph>() { oPxName, oPxValue });

      // today´s print date
      sName = Properties.Resources.sDocTxtPrintDate + ":";
      Paragraph oPxDateName = StringToParagraph(sName, "TextBoldSpaced2");
      Paragraph oPxDateValue = DateTimeToParagraph(@"dd. MMMMMMMMMMMMMMMMMMMM yyyy", "TextSpaced2");

      liContent.Add(new List<Paragraph>() { oPxDateName, oPxDateValue });

      // today´s print time
      sName = Properties.Resources.sDocTxtPrintTime + ":";
      Paragraph oPxTimeName = StringToParagraph(sName, "TextBoldSpaced2");
      Paragraph oPxTimeValue = DateTimeToParagraph(@"HH:mm", "TextSpaced2");

      liContent.Add(new List<Paragraph>() { oPxTimeName, oPxTimeValue });
      return liContent;
   }

   /// <summary>
   /// Empty paragraphs before and after the table add vertical space. The table borders are
   /// transparent, so the rows read as aligned text, and the table is kept on one page.
   /// </summary>
   private void CreateTableCommonInfo(Section _section)
   {
      // content for table
      List<List<Paragraph>> oParagraphTableContentCommonInfo = GetCommomInfoContent();

      // create table with parameters
      Color clTransparent = Colors.Transparent;
      _section.AddParagraph();
      _section.Add(CreateParagraphTable(DocumentConstants.liCOLUMN_SIZES_COMMON_INFO,
                      clTransparent, oParagraphTableContentCommonInfo, false, true));
      _section.AddParagraph();
   }
   #endregion table for common info

   #region table for device info
   /// <summary>
   /// Eight label/value rows read from the device. Name and description go through Truncate with a
   /// limit of 40 and an ellipsis; then come the individual address, manufacturer, product text,
   /// order number, application id and security mode.
   /// </summary>
   private List<List<string>> GetDeviceInfoContent()
   {
      List<List<string>> liContent = new List<List<string>>();

      // device name
      string sText = Properties.Resources.sDocTxtName;
      string sValue = m_device.Name.Truncate(40, "…");

      liContent.Add(new List<string>(){sText, sValue});

      // device description
      sText = Properties.Resources.sDocTxtDescription;
      sValue = m_device.Description.Truncate(40, "…");

      liContent.Add(new List<string>(){sText, sValue});

      // device individual address
      sText = Properties.Resources.sDocTxtIndividualAddress;
      sValue = m_device.IndividualAddressString;

      liContent.Add(new List<string>(){sText, sValue});

      // manufacturer
      sText = Properties.Resources.sDocTxtManufacturer;
      // The manufacturer is read from the application program reached through Hardware2Program,
      // not from the product.
      sValue = m_device.Hardware2Program.ApplicationProgram.Manufacturer.Name;

      liContent.Add(new List<string>(){sText, sValue});

      // device type
      sText = Properties.Resources.sDocTxtDevice;
      sValue = m_device.Product.Text;

      liContent.Add(new List<string>(){sText, sValue});

      // order number
      sText = Properties.Resources.sDocTxtOrderNumber;
      sValue = m_device.Product.OrderNumber;

      liContent.Add(new List<string>(){sText, sValue});

      // application program
      sText = Properties.Resources.sDocTxtApplication;
      // Number and version in hexadecimal, separated by a space; see GetApplicationId for the
      // format.
      sValue = GetApplicationId(m_device.Hardware2Program.ApplicationProgram, " ");

      liContent.Add(new List<string>(){sText, sValue});

      // device´s secure state
      sText = Properties.Resources.sDocTxtSecureStateName;
      // A true security mode gives the secure text; false gives the unsecure text.
      if (m_device.DeviceSecurityMode == true)
      {
         sValue = Properties.Resources.sDocTxtSecureStateValueSecure;
      }
      else
      {
         sValue = Properties.Resources.sDocTxtSecureStateValueUnsecure;
      }

      liContent.Add(new List<string>() { sText, sValue });

      return liContent;
   }

   private void CreateTableDeviceInfo(Section _section)
   {
      // content for table
      List<List<string>> oStringTableContentDeviceInfo = GetDeviceInfoContent();

      // create table with parameters
      _section.Add(CreateStringTable(DocumentConstants.liCOLUMN_SIZES_DEVICE_INFO,
                      DocumentConstants.clTABLE_BORDER, oStringTableContentDeviceInfo, false, true));
   }
   #endregion table for device info

   #region table for explanation
   /// <summary>
   /// Four legend rows. Each pairs the short group-type code with its long tooltip text, covering
   /// brightness alone and brightness combined with colour temperature, RGB or RGBW.
   /// </summary>
   private static List<List<string>> GetExplanationGroupContent()
   {
      List<List<string>> liContent = new List<List<string>>();

      // States
      string sShort = Properties.Resources.sGroupTypeBrightnessShort;
      string sLong = Properties.Resources.sToolTipGroupTypeBrightness;

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = Properties.Resources.sGroupTypeBrightnessAndColourTemperatureShort;
      sLong = Properties.Resources.sToolTipGroupTypeBrightnessAndColourTemperature;

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = Properties.Resources.sGroupTypeBrightnessAndRgbShort;
      sLong = Properties.Resources.sToolTipGroupTypeBrightnessAndRgb;

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = Properties.Resources.sGroupTypeBrightnessAndRgbwShort;
      sLong = Properties.Resources.sToolTipGroupTypeBrightnessAndRgbw;

      liContent.Add(new List<string>() { sShort, sLong });
      
      return liContent;
   }

   /// <summary>
   /// The legend table is kept on one page, with borders in the common table border colour.
   /// </summary>
   private void CreateTableExplanationGroup(Section _section)
   {
      // get data
      List<List<string>> oTextTableContentExplanationGroup = GetExplanationGroupContent();

      // create table with parameters
      _section.Add(CreateStringTable(DocumentConstantsDaliDevices.liCOLUMN_SIZES_EXPLANATION_GROUP,
                      DocumentConstants.clTABLE_BORDER, oTextTableContentExplanationGroup, false, true));
   }

   /// <summary>
   /// Short codes come from the same HelperDevicesViews formatter used for lamp rows, so the legend
   /// shows the codes that appear in the tables. The colour-controlled type appears three times,
   /// with second arguments 0, 1 and 2, paired with the tunable-white, RGB and RGBW texts.
   /// </summary>
   private static List<List<string>> GetExplanationDeviceContent()
   {
      List<List<string>> liContent = new List<List<string>>();

      // States
      string sShort = Properties.Resources.sDeviceTypeUniversalShort;
      string sLong = Properties.Resources.sToolTipDeviceTypeUniversal;

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperDevicesViews.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.DT0_FluorescentlampControlGear, 255);
      sLong = Properties.Resources.sDocTxtDeviceType0;

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperDevicesViews.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.DT2_DischargeLlampControlGear, 255);
      sLong = Properties.Resources.sDocTxtDeviceType2;

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperDevicesViews.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.DT3_LowVoltageHalogenLampControlGear, 255);
      sLong = Properties.Resources.sDocTxtDeviceType3;

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperDevicesViews.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.DT4_IncandescentLampDimmer, 255);
      sLong = Properties.Resources.sDocTxtDeviceType4;

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperDevicesViews.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.DT6_LED_LampControlGear, 255);
      sLong = Properties.Resources.sDocTxtDeviceType6;

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperDevicesViews.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.DT7_SwitchingControlGear, 255);
      sLong = Properties.Resources.sDocTxtDeviceType7;

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperDevicesViews.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.DT8_ColourControlGear, 0, String.Empty, true);
      sLong = Properties.Resources.sDocTxtDeviceType8TW;

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperDevicesViews.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.DT8_ColourControlGear, 1, String.Empty, true);
      sLong = Properties.Resources.sDocTxtDeviceType8RGB;

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperDevicesViews.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.DT8_ColourControlGear, 2, String.Empty, true);
      sLong = Properties.Resources.sDocTxtDeviceType8RGBW;

      liContent.Add(new List<string>() { sShort, sLong });

      return liContent;
   }

   private void CreateTableExplanationDevice(Section _section)
   {
      // get data 
      List<List<string>> oTextTableContentExplanationDevice = GetExplanationDeviceContent();

      // create table with parameters
      _section.Add(CreateStringTable(DocumentConstantsDaliDevices.liCOLUMN_SIZES_EXPLANATION_DEVICE,
                     DocumentConstants.clTABLE_BORDER, oTextTableContentExplanationDevice, false, true));
   }

   #region methods
   /// <summary>
   /// Three rows ordered not commissioned, commissioning required, commissioned. Each pairs the
   /// bold symbol paragraph with its Normal-style text, built by the same helpers the tables use.
   /// </summary>
   private List<List<Paragraph>> GetExplanationStateContent()
   {
      List<List<Paragraph>> liContent = new List<List<Paragraph>>();

      // States
      Paragraph oPxNotAssigned = CommissioningStateToImageParagraph(EnumDaliDeviceCommissioningState.dcsNotCommissioned, "TextNormalBold");
      Paragraph oPxTextNotAssigned = CommissioningStateToTextParagraph(EnumDaliDeviceCommissioningState.dcsNotCommissioned, "Normal");

      // States
      Paragraph oPxAssigned = CommissioningStateToImageParagraph(EnumDaliDeviceCommissioningState.dcsCommissioningRequired, "TextNormalBold");
      Paragraph oPxTextAssigned = CommissioningStateToTextParagraph(EnumDaliDeviceCommissioningState.dcsCommissioningRequired, "Normal");

      // State
      Paragraph oPxCommissioned = CommissioningStateToImageParagraph(EnumDaliDeviceCommissioningState.dcsCommissioned, "TextNormalBold");
      Paragraph oPxTextCommissioned = CommissioningStateToTextParagraph(EnumDaliDeviceCommissioningState.dcsCommissioned, "Normal");

      liContent.Add(new List<Paragraph> { oPxNotAssigned, oPxTextNotAssigned});
      liContent.Add(new List<Paragraph>() { oPxAssigned, oPxTextAssigned });
      liContent.Add(new List<Paragraph>() { oPxCommissioned, oPxTextCommissioned });

      return liContent;
   }

   private void CreateTableExplanationState(Section _section)
   {
      // get data
      List<List<Paragraph>> oContentTableContentExplanationState = GetExplanationStateContent();

      // create table with parameters
      _section.Add(CreateParagraphTable(DocumentConstantsDaliDevices.liCOLUMN_SIZES_EXPLANATION_STATE,
                      DocumentConstants.clTABLE_BORDER, oContentTableContentExplanationState, false, true));
   }
   #endregion methods

   /// <summary>
   /// Ten legend rows. Each pairs a sensor channel type's short code from HelperSensorsViews with
   /// its tooltip text, so the codes match those in the sensor channel table.
   /// </summary>
   private static List<List<string>> GetExplanationSensorChannelTypesContent()
   {
      List<List<string>> liContent = new List<List<string>>();

      // States
      string sShort = HelperSensorsViews.EnumAppSensorTypeAsString(EnumAppSensorType.stSensorSwitch);
      string sLong = HelperSensorsViews.GetToolTipForEnumAppSensorType(EnumAppSensorType.stSensorSwitch);

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperSensorsViews.EnumAppSensorTypeAsString(EnumAppSensorType.stSensorLights);
      sLong = HelperSensorsViews.GetToolTipForEnumAppSensorType(EnumAppSensorType.stSensorLights);

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperSensorsViews.EnumAppSensorTypeAsString(EnumAppSensorType.stSensorBlinds);
      sLong = HelperSensorsViews.GetToolTipForEnumAppSensorType(EnumAppSensorType.stSensorBlinds);

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperSensorsViews.EnumAppSensorTypeAsString(EnumAppSensorType.stSensorEncoder);
      sLong = HelperSensorsViews.GetToolTipForEnumAppSensorType(EnumAppSensorType.stSensorEncoder);

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperSensorsViews.EnumAppSensorTypeAsString(EnumAppSensorType.stSensorRotaryLights);
      sLong = HelperSensorsViews.GetToolTipForEnumAppSensorType(EnumAppSensorType.stSensorRotaryLights);

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperSensorsViews.EnumAppSensorTypeAsString(EnumAppSensorType.stSensorRotaryEncoder);
      sLong = HelperSensorsViews.GetToolTipForEnumAppSensorType(EnumAppSensorType.stSensorRotaryEncoder);

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperSensorsViews.EnumAppSensorTypeAsString(EnumAppSensorType.stSensorScene);
      sLong = HelperSensorsViews.GetToolTipForEnumAppSensorType(EnumAppSensorType.stSensorScene);

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperSensorsViews.EnumAppSensorTypeAsString(EnumAppSensorType.stSensorPresence);
      sLong = HelperSensorsViews.GetToolTipForEnumAppSensorType(EnumAppSensorType.stSensorPresence);

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperSensorsViews.EnumAppSensorTypeAsString(EnumAppSensorType.stSensorPresenceAndLightness);
      sLong = HelperSensorsViews.GetToolTipForEnumAppSensorType(EnumAppSensorType.stSensorPresenceAndLightness);

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = HelperSensorsViews.EnumAppSensorTypeAsString(EnumAppSensorType.stSensorLightness);
      sLong = HelperSensorsViews.GetToolTipForEnumAppSensorType(EnumAppSensorType.stSensorLightness);

      liContent.Add(new List<string>() { sShort, sLong });

      return liContent;
   }

   private void CreateTableExplanationSensorChannelTypes(Section _section)
   {
      // get data 
      List<List<string>> liContent = GetExplanationSensorChannelTypesContent();

      // create table with parameters
      _section.Add(CreateStringTable(DocumentConstantsDaliSensors.liCOLUMN_SIZES_EXPLANATION_SENSOR_CHANNEL_TYPES,
                                     DocumentConstants.clTABLE_BORDER,
                                     liContent,
                                     false,
                                     true));
   }

   /// <summary>
   /// The short column is the enum value cast to byte and printed in decimal. For example, a value
   /// of 3 shows as 3, next to its name from HelperSensorsViews.
   /// </summary>
   private static List<List<string>> GetExplanationSensorInstanceTypesContent()
   {
      List<List<string>> liContent = new List<List<string>>();

      // States
      string sShort = Convert.ToString((byte)EnumDaliSensorInstanceType.itGeneric);
      string sLong = HelperSensorsViews.EnumDaliSensorInstanceTypeAsString(EnumDaliSensorInstanceType.itGeneric);

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = Convert.ToString((byte)EnumDaliSensorInstanceType.itPushButton);
      sLong = HelperSensorsViews.EnumDaliSensorInstanceTypeAsString(EnumDaliSensorInstanceType.itPushButton);

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = Convert.ToString((byte)EnumDaliSensorInstanceType.itEncoder);
      sLong = HelperSensorsViews.EnumDaliSensorInstanceTypeAsString(EnumDaliSensorInstanceType.itEncoder);

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = Convert.ToString((byte)EnumDaliSensorInstanceType.itPresence);
      sLong = HelperSensorsViews.EnumDaliSensorInstanceTypeAsString(EnumDaliSensorInstanceType.itPresence);

      liContent.Add(new List<string>() { sShort, sLong });

      //States
      sShort = Convert.ToString((byte)EnumDaliSensorInstanceType.itLightness);
      sLong = HelperSensorsViews.EnumDaliSensorInstanceTypeAsString(EnumDaliSensorInstanceType.itLightness);

      liContent.Add(new List<string>() { sShort, sLong });

      return liContent;
   }

   private void CreateTableExplanationSensorInstanceTypes(Section _section)
   {
      // get data 
      List<List<string>> liContent = GetExplanationSensorInstanceTypesContent();

      // create table with parameters
      _section.Add(CreateStringTable(DocumentConstantsDaliSensors.liCOLUMN_SIZES_EXPLANATION_SENSOR_INSTANCE_TYPES,
                                     DocumentConstants.clTABLE_BORDER,
                                     liContent,
                                     false,
                                     true));
   }

   #region methods
   /// <summary>
   /// Three rows ordered not assigned, partially assigned, assigned, using the same symbol helper
   /// as the sensor tables.
   /// </summary>
   private List<List<Paragraph>> GetExplanationSensorStateContent()
   {
      List<List<Paragraph>> liContent = new List<List<Paragraph>>();

      // States
      Paragraph oPxNotAssigned = SensorAssignmentStateToImageParagraph(EnumDaliSensorAssignmentState.dasNotAssigned, "TextNormalBold");
      Paragraph oPxTextNotAssigned = SensorAssignmentStateToTextParagraph(EnumDaliSensorAssignmentState.dasNotAssigned, "Normal");

      // States
      Paragraph oPxPartiallyAssigned = SensorAssignmentStateToImageParagraph(EnumDaliSensorAssignmentState.dasPartiallyAssigned, "TextNormalBold");
      Paragraph oPxTextPartiallyAssigned = SensorAssignmentStateToTextParagraph(EnumDaliSensorAssignmentState.dasPartiallyAssigned, "Normal");

      // State
      Paragraph oPxAssigned = SensorAssignmentStateToImageParagraph(EnumDaliSensorAssignmentState.dasAssigned, "TextNormalBold");
      Paragraph oPxTextAssigned = SensorAssignmentStateToTextParagraph(EnumDaliSensorAssignmentState.dasAssigned, "Normal");

      liContent.Add(new List<Paragraph> { oPxNotAssigned, oPxTextNotAssigned });
      liContent.Add(new List<Paragraph>() { oPxPartiallyAssigned, oPxTextPartiallyAssigned });
      liContent.Add(new List<Paragraph>() { oPxAssigned, oPxTextAssigned });

      return liContent;
   }

   private void CreateTableExplanationSensorState(Section _section)
   {
      // get data
      List<List<Paragraph>> liContent = GetExplanationSensorStateContent();

      // create table with parameters
      _section.Add(CreateParagraphTable(DocumentConstantsDaliSensors.liCOLUMN_SIZES_EXPLANATION_SENSOR_STATES,
                                        DocumentConstants.clTABLE_BORDER,
                                        liContent,
                                        false,
                                        true));
   }
   #endregion methods
   #endregion table for explanation
   #endregion document helpers (and methods) for 4 general tables

   #region document helpers (and methods) for the tables for groups
   #region methods
   /// <summary>
   /// Returns the resulting column count. Later SetEdge calls use it as the width of their border
   /// ranges.
   /// </summary>
   private int AddColumnsToGroupTable(Table _table, List<string> _liColumnSizes)
   {
      // now initialize the table columns
      foreach (string sSize in _liColumnSizes)
      {
         _table.AddColumn(sSize).Format.Alignment = ParagraphAlignment.Left;
      }

      return _table.Columns.Count;
   }

   /// <summary>
   /// Non-indented rows merge cell 0 with cell 1, so a group name spans the name and spacer
   /// columns. Indented rows leave column 0 empty as an indentation strip and put the name in
   /// column 1. The merge is set before paragraphs are added, because AddParagraphToCell shortens
   /// text against the merged width.
   /// </summary>
   private static void AddRowToGroupTable(Document _document, Table _table, List<Paragraph> _liHeadline, bool _fIsIndented)
   {
      // get new row 
      Row oRow = _table.AddRow();

      // only the group row needs to be spread
      if (_fIsIndented == false)
      {
         oRow.Cells[0].MergeRight = 1;
      }

      #region headline
      {
         // get headline
         int nIndex = 0;
         foreach (Paragraph paragraph in _liHeadline)
         {
            if (nIndex < _table.Columns.Count)
            {
               AddParagraphToCell(_document, oRow, nIndex, paragraph);
               nIndex++;
            }
         }
      }
      #endregion headline
   }

   /// <summary>
   /// Builds a separate one-row table with the column headings, laid out like a group row so the
   /// heading lines up with the group tables below. Its shading uses the common headline
   /// background.
   /// </summary>
   private Table CreateTableGroupsHeader(BorderStyle _styleBdr, Unit _unitBdrWidth, Color _colBdrHeadline, List<string> _liColumnSizes, bool _fIsHeadlineOnly)
   {
      // create table
      Table oTableGroup = new Table();
      oTableGroup.Borders.Color = Colors.Transparent;

      oTableGroup.Shading.Color = DocumentConstants.clTABLE_HEADLINE_BACKGROUND;

      int nColumnCount = AddColumnsToGroupTable(oTableGroup, _liColumnSizes);

      #region headline
      {
         // headline 
         string sName = Properties.Resources.sChName;
         Paragraph oPxName =  StringToParagraph(sName, "TextNormalBold");

         sName = Properties.Resources.sChAddress;
         Paragraph oPxAddr = StringToParagraph(sName, "TextNormalBoldCentered");

         sName = Properties.Resources.sChType;
         Paragraph oPxType = StringToParagraph(sName, "TextNormalBoldCentered");

         sName = Properties.Resources.sChState;
         Paragraph oPxState = StringToParagraph(sName, "TextNormalBoldCentered");

         Paragraph oPxSpace = StringToParagraph(String.Empty, "TextNormalBold");

         // now initialize the h line
         List<Paragraph> liHeadline = new List<Paragraph>()
            {
               oPxName,
               oPxSpace,
               oPxAddr,
               oPxType,
               oPxState
            };

         AddRowToGroupTable(m_ConfigDocument, oTableGroup, liHeadline, false);
      }
      #endregion headline

      if (_fIsHeadlineOnly == true)
      {
         // A heading with nothing below it is boxed on all sides.
         Edge edge = (Edge.Box | Edge.Interior);
         oTableGroup.SetEdge(0, 0, nColumnCount, 1, edge, _styleBdr, _unitBdrWidth, _colBdrHeadline);
      }
      else
      {
         // Edge.Bottom is left out; the top edge of the first group table below draws the
         // heading's bottom line.
         Edge edge = (Edge.Top | Edge.Left | Edge.Right | Edge.Interior);
         oTableGroup.SetEdge(0, 0, nColumnCount, 1, edge, _styleBdr, _unitBdrWidth, _colBdrHeadline);
      }

      oTableGroup.Format.Shading.Color = Colors.WhiteSmoke;

      return oTableGroup;
   }

   /// <summary>
   /// Returns five paragraphs in column order: name, spacer, address, type, state. The address
   /// column shows the group's instance number, and the state symbol comes from the group's
   /// commissioning state.
   /// </summary>
   private List<Paragraph> GetGroupContent(IDaliGroup _group)
   {
      #region full group line
      {
         string sName = _group.Name;
         Paragraph oPxName = StringToParagraph(sName, "Normal");

         sName = Convert.ToString(_group.InstanceNumber);
         Paragraph oPxAddr = StringToParagraph(sName, "TextNormalCenterd");

         sName = HelperDevicesViews.GroupTypeAsString(_group);
         Paragraph oPxType = StringToParagraph(sName, "TextNormalCenterd");

         Paragraph oPxState = CommissioningStateToImageParagraph(_group.CommissioningState, "TextNormalBoldCentered");
         Paragraph oPxSpace = StringToParagraph(String.Empty, "Normal");

         return new List<Paragraph>()
         {
            oPxName, oPxSpace, oPxAddr, oPxType, oPxState
         };
      }
      #endregion full group line
   }

   /// <summary>
   /// Writes a heading table, then one table per group. Row 0 holds the group, the following rows
   /// hold its assigned lamps indented by one column, and every group except the last ends with an
   /// empty spacer row. With no groups, only a hint paragraph is added and no table is built.
   /// </summary>
   private void CreateTablesOfGroups(EnumDaliSystem _system)
   {
      // table border style
      BorderStyle bs = BorderStyle.Single;
      Unit bvLineThickness = new Unit(0.5);
      Color bvLineColorGroup = DocumentConstants.clTABLE_BORDER;
      Color bvLineColorListOpen = DocumentConstants.clTABLE_BORDER;
      Color bvLineColorListBottom = DocumentConstants.clTABLE_BORDER;
      Color bvLineColorListSpace = DocumentConstants.clTABLE_BORDER;
      Color bvLineColorListClose = DocumentConstants.clTABLE_BORDER;

      Section section = GetSectionForDaliSystem(_system);
      IDaliVirtualDeviceManager virtualDaliDeviceManager = GetVirtualDaliDeviceManagerForDaliSystem(_system);
      GetRealDaliDeviceManagerForDaliSystem(_system);

      // short line table headlines
      List<string> liColumnSizes = DocumentConstantsDaliDevices.liCOLUMN_SIZES_GROUPS;

      #region get data
      // get group data
      List<IDaliGroup> liDaliGroups = new List<IDaliGroup>();
      // The manager fills the list and returns a count. The count, not the list length, drives
      // both the empty check and the last-group test below.
      int nDaliGroup = virtualDaliDeviceManager.GetDaliGroups(ref liDaliGroups);
      #endregion get data


      #region create group tables
      // no group at all ,but still a headline to explain
      if (nDaliGroup == 0)
      {
         Paragraph oPxNoGroupInfo = StringToParagraph(Properties.Resources.sDocTxtNoProjectedGroups, "Normal");
         section.Add(oPxNoGroupInfo);
         return;
      }

      Table tableGroupHeader = CreateTableGroupsHeader(bs, bvLineThickness, bvLineColorGroup, liColumnSizes, (nDaliGroup == 0));
      section.Add(tableGroupHeader);

      int shIndex = 0;
      // each address in an own row
      foreach (IDaliGroup group in liDaliGroups)
      {
         // create table
         Table tableGroupDetail = new Table();
         int rowCounter = 0;

         int nColumnCount = AddColumnsToGroupTable(tableGroupDetail, liColumnSizes);

         #region full group line
         {
            List<Paragraph> paragraphs = GetGroupContent(group);

            AddRowToGroupTable(m_ConfigDocument, tableGroupDetail, paragraphs, false);
            Edge ed = (Edge.Box | Edge.Interior);
            // Outer box and inner lines around the single group row, in row 0 of this group's
            // table.
            tableGroupDetail.SetEdge(0, rowCounter, nColumnCount, 1, ed, bs, bvLineThickness, bvLineColorListOpen);
            rowCounter++;
         }
         #endregion full group line

         #region real devices
         {
            // write all assigned device into a row one by one
            int shLine = 0;
            foreach (IDaliRealDevice device in group.AssignedRealDevices)
            {
               List<Paragraph> paragraphs = GetRealDeviceContent(device, true);

               AddRowToGroupTable(m_ConfigDocument, tableGroupDetail, paragraphs, true);

               shLine++;
            }

            #region each and each of the boundaries
            // Column 0 of the lamp rows gets only an outer box, so the indentation strip has no
            // lines between rows; columns 1 to the last get a box plus inner lines. For example,
            // with 3 lamps both ranges start at row 1 and cover 3 rows, and rowCounter moves on to
            // 4.
            tableGroupDetail.SetEdge(0, rowCounter, 1, shLine, Edge.Box, bs, bvLineThickness, bvLineColorListSpace);
            tableGroupDetail.SetEdge(1, rowCounter, (nColumnCount - 1), shLine, (Edge.Box | Edge.Interior), BorderStyle.Single, bvLineThickness, bvLineColorListClose);
            rowCounter = rowCounter + shLine;
            #endregion each and each of the boundaries
         }
         #endregion real devices

         #region insert table
         // shIndex counts the groups written so far. With 4 groups, the spacer row follows groups
         // 1 to 3 but not group 4, so the list ends without a blank row.
         shIndex++;
         if (shIndex < nDaliGroup)
         {
            tableGroupDetail.AddRow();
            // The spacer row gets top, left and right lines only; its open bottom meets the box of
            // the next group's table.
            tableGroupDetail.SetEdge(0, rowCounter, nColumnCount, 1, (Edge.Top | Edge.Left | Edge.Right), bs, bvLineThickness, bvLineColorListBottom);

            // now add the table to the section
            section.Add(tableGroupDetail);
         }
         else
         {
            // now add the table to the section
            section.Add(tableGroupDetail);
         }
         #endregion insert table
      }
      #endregion create group tables
   }
   #endregion methods
   #endregion document helpers (and methods) for the tables for groups


   #region document helpers (and methods) for the tables for single devices
   #region methods
   /// <summary>
   /// Four heading paragraphs (name, address, type, state) shared by the single-lamp and
   /// unassigned-lamp tables; unlike the group heading, there is no spacer column.
   /// </summary>
   private List<Paragraph> GetHeaderContentForSingleAndRealDeviceTable()
   {
      #region headline
      string sName = Properties.Resources.sChName;
      Paragraph oPxName = StringToParagraph(sName, "TextNormalBold");

      sName = Properties.Resources.sChAddress;
      Paragraph oPxAddr = StringToParagraph(sName, "TextNormalBoldCentered");

      sName = Properties.Resources.sChType;
      Paragraph oPxType = StringToParagraph(sName, "TextNormalBoldCentered");

      sName = Properties.Resources.sChState;
      Paragraph oPxState = StringToParagraph(sName, "TextNormalBoldCentered");
      #endregion headline

      return new List<Paragraph>()
      {
         oPxName, oPxAddr, oPxType, oPxState
      };
   }

   /// <summary>
   /// The name cell lists the single device and, when it is assigned, the name of its assigned real
   /// lamp on a second line. The address is the short address, and the state symbol combines
   /// assignment and commissioning as DeviceStateToImageParagraph decides.
   /// </summary>
   private List<Paragraph> GetSingleDeviceContent(IDaliSingleDevice _device)
   {
      // get paragraph with content
      List<string> asNames = new List<string>();
      asNames.Add(_device.Name);
      if (_device.IsAssigned == true)
      {
         asNames.Add(_device.AssignedRealDevice.Name);
      }
      Paragraph oPxName = StringListToParagraph(asNames, "Normal");

      string sName = Convert.ToString(_device.ShortAddress);
      Paragraph oPxAddr = StringToParagraph(sName, "TextNormalCenterd");

      sName = HelperDevicesViews.DaliSingleDeviceTypesAsString(_device, String.Empty, true);
      Paragraph oPxType = StringToParagraph(sName, "TextNormalCenterd");

      Paragraph oPxState = DeviceStateToImageParagraph(_device.State, _device.CommissioningState, "TextNormalBoldCentered");

      return new List<Paragraph>()
         {
            oPxName, oPxAddr, oPxType, oPxState
         };
   }

   /// <summary>
   /// Builds one table with a shaded heading row followed by one row per single device; with zero
   /// devices, a hint paragraph takes its place. The keep-together flag is left at its default, so
   /// a long list may run across pages.
   /// </summary>
   private void CreateTableSingleDevices(EnumDaliSystem _system)
   {
      Section section = GetSectionForDaliSystem(_system);
      IDaliVirtualDeviceManager virtualDaliDeviceManager = GetVirtualDaliDeviceManagerForDaliSystem(_system);

      #region get data
      List<IDaliSingleDevice> liSingleDevices = new List<IDaliSingleDevice>();
      if (virtualDaliDeviceManager.GetDaliSingleDevices(ref liSingleDevices) == 0)
      {
         Paragraph noSingleDevices = StringToParagraph(Properties.Resources.sDocTxtNoProjectedSingleDevices, "Normal");
         section.Add(noSingleDevices);
         return;
      }
      #endregion get data

      List<List<Paragraph>> paragraphTableContent = new List<List<Paragraph>>();

      #region headlines
      {
         List<Paragraph> oPxHeader = GetHeaderContentForSingleAndRealDeviceTable();

         paragraphTableContent.Add(oPxHeader);
      }
      #endregion headlines

      #region create table
      foreach (IDaliSingleDevice device in liSingleDevices)
      {
         List<Paragraph> oPxSingleDevice = GetSingleDeviceContent(device);
         paragraphTableContent.Add(oPxSingleDevice);
      }

      section.Add(CreateParagraphTable(DocumentConstantsDaliDevices.liCOLUMN_SIZES_SINGLEDEVICES, 
                                       DocumentConstants.clTABLE_BORDER, paragraphTableContent, true));
      #endregion create table
   }

   /// <summary>
   /// Serves both lamp rows inside group tables and the unassigned-lamp list. A second name line
   /// appears only when AssignedName differs from Name. In a group table the row starts with an
   /// empty paragraph for the indentation column and shows the short address; in the unassigned
   /// list the address column shows -.
   /// </summary>
   private List<Paragraph> GetRealDeviceContent(IDaliRealDevice _device, bool _fIsUsedInGroupTable = false)
   {
      // get paragraph with content
      List<string> asNames = new List<string>();
      asNames.Add(_device.Name);
      if (_device.Name != _device.AssignedName)
      {
         asNames.Add(_device.AssignedName);
      }
      Paragraph oPxName = StringListToParagraph(asNames, "Normal");

      string sName = _fIsUsedInGroupTable ? Convert.ToString(_device.ShortAddress) : "-";
      Paragraph oPxAddr = StringToParagraph(sName, "TextNormalCenterd");

      sName = HelperDevicesViews.DaliRealDeviceTypesAsString(_device, String.Empty, " ", true);
      Paragraph oPxType = StringToParagraph(sName, "TextNormalCenterd");

      Paragraph oPxState = DeviceStateToImageParagraph(_device.State, _device.CommissioningState, "TextNormalBoldCentered");

      List<Paragraph> oPxRealDevice = new List<Paragraph>();
      if (_fIsUsedInGroupTable == true)
      {
         Paragraph oPxEmptyName = StringToParagraph(String.Empty, "Normal");
         oPxRealDevice = new List<Paragraph>()
            {
               oPxEmptyName, oPxName, oPxAddr, oPxType, oPxState
            };
      }
      else
      {
         oPxRealDevice = new List<Paragraph>()
            {
               oPxName, oPxAddr, oPxType, oPxState
            };
      }
      return oPxRealDevice;
   }

   /// <summary>
   /// Lists only real lamps whose state matches dsNotAssigned, passing null as the first filter
   /// argument. With none found, a hint paragraph replaces the table.
   /// </summary>
   private void CreateTableRealDevices(EnumDaliSystem _system)
   {
      Section section = GetSectionForDaliSystem(_system);
      IDaliRealDeviceManager realDaliDeviceManager = GetRealDaliDeviceManagerForDaliSystem(_system);

      #region get data
      List<IDaliRealDevice> liRealDevices = new List<IDaliRealDevice>();
      liRealDevices = realDaliDeviceManager.GetEnumerableOfDaliRealDevicesMatch(null, EnumDaliDeviceState.dsNotAssigned, null).ToList();
      #endregion get data

      if (liRealDevices.Count == 0)
      {
         Paragraph oPxNoRealInfo = StringToParagraph(Properties.Resources.sDocTxtNoUnassignedDevices, "Normal");
         section.Add(oPxNoRealInfo);
         return;
      }

      List<List<Paragraph>> paragraphTableContent = new List<List<Paragraph>>();

      #region headlines
      {
         List<Paragraph> oPxHeader = GetHeaderContentForSingleAndRealDeviceTable();

         paragraphTableContent.Add(oPxHeader);
      }
      #endregion headlines

      #region insert table
      foreach (IDaliRealDevice device in liRealDevices)
      {
         List<Paragraph> oPxRealDevice = GetRealDeviceContent(device);
         paragraphTableContent.Add(oPxRealDevice);
      }

      section.Add(CreateParagraphTable(DocumentConstantsDaliDevices.liCOLUMN_SIZES_REALDEVICES, DocumentConstants.clTABLE_BORDER, paragraphTableContent, true));
      #endregion insert table
   }
   #endregion methods
   #endregion document helpers (and methods) for the tables for single devices


   #region document helpers (and methods) for the tables for dali sensors
   #region sensor channels
   #region methods
   /// <summary>
   /// Same as AddColumnsToGroupTable; the returned count sets the width of the border ranges in the
   /// sensor channel tables.
   /// </summary>
   private int AddColumnsToTableSensorChannels(Table _table, List<string> _liColumnSizes)
   {
      // now initialize the table columns
      foreach (string sSize in _liColumnSizes)
      {
         _table.AddColumn(sSize).Format.Alignment = ParagraphAlignment.Left;
      }

      return _table.Columns.Count;
   }

   /// <summary>
   /// Same row rule as the group tables: a channel row merges cells 0 and 1, an indented container
   /// row leaves column 0 empty. The merge comes before the cells are filled so text is measured
   /// against the merged width.
   /// </summary>
   private static void AddRowToTableSensorChannels(Document _document, Table _table, List<Paragraph> _liHeadline, bool _fIsIndented)
   {
      // get new row 
      Row oRow = _table.AddRow();

      // only the group row needs to be spread
      if (_fIsIndented == false)
      {
         oRow.Cells[0].MergeRight = 1;
      }

      #region headline
      {
         // get headline
         int nIndex = 0;
         foreach (Paragraph paragraph in _liHeadline)
         {
            if (nIndex < _table.Columns.Count)
            {
               AddParagraphToCell(_document, oRow, nIndex, paragraph);
               nIndex++;
            }
         }
      }
      #endregion headline
   }

   /// <summary>
   /// Heading table for the sensor channel list, with the same columns and edge rules as
   /// CreateTableGroupsHeader, so channel tables line up below it.
   /// </summary>
   private Table CreateTableHeaderSensorChannels(BorderStyle _styleBdr, Unit _unitBdrWidth, Color _colBdrHeadline, List<string> _liColumnSizes, bool _fIsHeadlineOnly)
   {
      // create table
      Table table = new Table();
      table.Borders.Color = Colors.Transparent;

      table.Shading.Color = DocumentConstants.clTABLE_HEADLINE_BACKGROUND;

      int nColumnCount = AddColumnsToTableSensorChannels(table, _liColumnSizes);

      #region headline
      {
         // headline 
         string sName = Properties.Resources.sChName;
         Paragraph oPxName = StringToParagraph(sName, "TextNormalBold");

         sName = Properties.Resources.sChAddress;
         Paragraph oPxAddr = StringToParagraph(sName, "TextNormalBoldCentered");

         sName = Properties.Resources.sChType;
         Paragraph oPxType = StringToParagraph(sName, "TextNormalBoldCentered");

         sName = Properties.Resources.sChState;
         Paragraph oPxState = StringToParagraph(sName, "TextNormalBoldCentered");

         Paragraph oPxSpace = StringToParagraph(String.Empty, "TextNormalBold");

         // now initialize the h line
         List<Paragraph> liHeadline = new List<Paragraph>()
            {
               oPxName,
               oPxSpace,
               oPxAddr,
               oPxType,
               oPxState
            };

         AddRowToTableSensorChannels(m_ConfigDocument, table, liHeadline, false);
      }
      #endregion headline

      if (_fIsHeadlineOnly == true)
      {
         Edge edge = (Edge.Box | Edge.Interior);
         table.SetEdge(0, 0, nColumnCount, 1, edge, _styleBdr, _unitBdrWidth, _colBdrHeadline);
      }
      else
      {
         Edge edge = (Edge.Top | Edge.Left | Edge.Right | Edge.Interior);
         table.SetEdge(0, 0, nColumnCount, 1, edge, _styleBdr, _unitBdrWidth, _colBdrHeadline);
      }

      table.Format.Shading.Color = Colors.WhiteSmoke;

      return table;
   }

   /// <summary>
   /// Mirrors CreateTablesOfGroups for sensor channels: a heading table, then per channel a table
   /// holding the channel row and one indented row per sensor instance container, with a spacer row
   /// between channels. The channel manager for this bus must have been supplied through the
   /// matching InitDaliSensors method before this runs.
   /// </summary>
   private void CreateTableSensorChannels(EnumDaliSystem _system)
   {
      // table border style
      BorderStyle bs = BorderStyle.Single;
      Unit bvLineThickness = new Unit(0.5);
      Color bvLineColorGroup = DocumentConstants.clTABLE_BORDER;
      Color bvLineColorListOpen = DocumentConstants.clTABLE_BORDER;
      Color bvLineColorListBottom = DocumentConstants.clTABLE_BORDER;
      Color bvLineColorListSpace = DocumentConstants.clTABLE_BORDER;
      Color bvLineColorListClose = DocumentConstants.clTABLE_BORDER;

      Section section = GetSectionForDaliSystem(_system);
      IDaliSensorChannelManager daliSensorChannelManager = GetDaliSensorChannelManagerForDaliSystem(_system);

      // short line table headlines
      List<string> liColumnSizes = DocumentConstantsDaliSensors.liCOLUMN_SIZES_SENSOR_CHANNELS;

      #region get data
      // get group data
      List<IDaliSensorChannel> liSensorChannels = new List<IDaliSensorChannel>();
      // Count returned by the manager; zero gives only the hint paragraph, and the count marks the
      // last channel for the spacer rule.
      int nDaliGroup = daliSensorChannelManager.GetDaliSensorChannels(ref liSensorChannels);
      #endregion get data


      #region create group tables
      // no group at all ,but still a headline to explain
      if (nDaliGroup == 0)
      {
         Paragraph oPxNoGroupInfo = StringToParagraph(Properties.Resources.sDocTxtNoProjectedSensorChannels, "Normal");
         section.Add(oPxNoGroupInfo);
         return;
      }

      Table tableGroupHeader = CreateTableHeaderSensorChannels(bs, 
                                                               bvLineThickness, 
                                                               bvLineColorGroup, 
                                                               liColumnSizes, 
                                                               (nDaliGroup == 0));
      section.Add(tableGroupHeader);

      int shIndex = 0;
      // each address in an own row
      foreach (IDaliSensorChannel channel in liSensorChannels)
      {
         // create table
         Table tableGroupDetail = new Table();
         int rowCounter = 0;

         int nColumnCount = AddColumnsToTableSensorChannels(tableGroupDetail, liColumnSizes);

         #region full group line
         {
            List<Paragraph> paragraphs = GetParagraphsWithSensorChannelContent(channel);

            AddRowToTableSensorChannels(m_ConfigDocument, tableGroupDetail, paragraphs, false);
            Edge ed = (Edge.Box | Edge.Interior);
            tableGroupDetail.SetEdge(0, rowCounter, nColumnCount, 1, ed, bs, bvLineThickness, bvLineColorListOpen);
            rowCounter++;
         }
         #endregion full group line

         #region real sensors
         {
            // write all assigned device into a row one by one
            int shLine = 0;
            // Every container of the channel gets a row, assigned or not; its symbol shows the
            // container's own assignment state.
            foreach (IDaliRealSensorInstanceContainer realSensorInstanceContainer in channel.SensorInstanceContainers)
            {
               IDaliRealSensorInstance realSensorInstance = realSensorInstanceContainer.AssignedSensorInstance;
               List<Paragraph> paragraphs = GetParagraphsWithRealSensorInstanceContainerContent(realSensorInstanceContainer);

               AddRowToTableSensorChannels(m_ConfigDocument, tableGroupDetail, paragraphs, true);

               shLine++;
            }

            #region each and each of the boundaries
            // Same borders as the lamp rows of a group: a plain box down the indentation strip,
            // box plus inner lines over the other columns.
            tableGroupDetail.SetEdge(0, rowCounter, 1, shLine, Edge.Box, bs, bvLineThickness, bvLineColorListSpace);
            tableGroupDetail.SetEdge(1, rowCounter, (nColumnCount - 1), shLine, (Edge.Box | Edge.Interior), BorderStyle.Single, bvLineThickness, bvLineColorListClose);
            rowCounter = rowCounter + shLine;
            #endregion each and each of the boundaries
         }
         #endregion real sensors

         #region insert table
         // A spacer row follows every channel except the last, exactly as in the group list.
         shIndex++;
         if (shIndex < nDaliGroup)
         {
            tableGroupDetail.AddRow();
            tableGroupDetail.SetEdge(0, rowCounter, nColumnCount, 1, (Edge.Top | Edge.Left | Edge.Right), bs, bvLineThickness, bvLineColorListBottom);

            // now add the table to the section
            section.Add(tableGroupDetail);
         }
         else
         {
            // now add the table to the section
            section.Add(tableGroupDetail);
         }
         #endregion insert table
      }
      #endregion create group tables
   }

   /// <summary>
   /// Builds an indented row: an empty first cell, then the name (with AssignedName on a second
   /// line when it differs), address and type from HelperSensorsViews, and the container's
   /// assignment symbol.
   /// </summary>
   private List<Paragraph> GetParagraphsWithRealSensorInstanceContainerContent(
      IDaliRealSensorInstanceContainer _realSensorInstanceContainer)
   {
      List<String> names = new List<string>();
      names.Add(_realSensorInstanceContainer.Name);
      if (_realSensorInstanceContainer.Name != _realSensorInstanceContainer.AssignedName)
      {
         names.Add(_realSensorInstanceContainer.AssignedName);
      }

      Paragraph nameParagraph = StringListToParagraph(names, "Normal");

      string sName = HelperSensorsViews.DaliRealSensorInstanceContainerAddress(_realSensorInstanceContainer);
      Paragraph addrParagraph = StringToParagraph(sName, "TextNormalCenterd");

      sName = HelperSensorsViews.DaliRealSensorInstanceContainerTypeAsString(_realSensorInstanceContainer);
      Paragraph typeParagraph = StringToParagraph(sName, "TextNormalCenterd");

      Paragraph stateParagraph = SensorAssignmentStateToImageParagraph(_realSensorInstanceContainer.AssignmentState, "TextNormalBoldCentered");
      Paragraph spaceParagraph = StringToParagraph(String.Empty, "Normal");

      List<Paragraph> paragraphs = new List<Paragraph>
      {
         spaceParagraph, nameParagraph, addrParagraph, typeParagraph, stateParagraph
      };

      return paragraphs;
   }

   /// <summary>
   /// Builds a channel row in column order: name, spacer, instance number, channel type and
   /// assignment symbol. The name cell is merged over the spacer by AddRowToTableSensorChannels.
   /// </summary>
   private List<Paragraph> GetParagraphsWithSensorChannelContent(IDaliSensorChannel _sensorChannel)
   {
      string sName = _sensorChannel.Name;
      Paragraph oPxName = StringToParagraph(sName, "Normal");

      sName = Convert.ToString(_sensorChannel.InstanceNumber);
      Paragraph oPxAddr = StringToParagraph(sName, "TextNormalCenterd");

      sName = HelperSensorsViews.DaliSensorChannelTypeAsString(_sensorChannel);
      Paragraph oPxType = StringToParagraph(sName, "TextNormalCenterd");

      Paragraph oPxState = SensorAssignmentStateToImageParagraph(_sensorChannel.AssignmentState, "TextNormalBoldCentered");
      Paragraph oPxSpace = StringToParagraph(String.Empty, "Normal");

      List<Paragraph> oParagraphs = new List<Paragraph>
         {
         oPxName, oPxSpace, oPxAddr, oPxType, oPxState
         };

      return oParagraphs;
   }
   #endregion methods
   #endregion sensor channels

   #region real sensors
   #region methods
   /// <summary>
   /// Same as the other column helpers, for the unassigned-sensor tables.
   /// </summary>
   private int AddColumnsToTableRealSensors(Table _table, List<string> _liColumnSizes)
   {
      // now initialize the table columns
      foreach (string sSize in _liColumnSizes)
      {
         _table.AddColumn(sSize).Format.Alignment = ParagraphAlignment.Left;
      }

      return _table.Columns.Count;
   }

   /// <summary>
   /// Same merge-then-fill rule as the group and channel rows: the sensor row spans two columns,
   /// instance rows are indented by one.
   /// </summary>
   private static void AddRowToTableRealSensors(Document _document, Table _table, List<Paragraph> _liHeadline, bool _fIsIndented)
   {
      // get new row 
      Row oRow = _table.AddRow();

      // only the group row needs to be spread
      if (_fIsIndented == false)
      {
         oRow.Cells[0].MergeRight = 1;
      }

      #region headline
      {
         // get headline
         int nIndex = 0;
         foreach (Paragraph paragraph in _liHeadline)
         {
            if (nIndex < _table.Columns.Count)
            {
               AddParagraphToCell(_document, oRow, nIndex, paragraph);
               nIndex++;
            }
         }
      }
      #endregion headline
   }

   /// <summary>
   /// Heading table for the unassigned-sensor list, with the same columns, shading and edge rules
   /// as the other heading tables.
   /// </summary>
   private Table CreateTableHeaderRealSensors(BorderStyle _styleBdr, 
                                              Unit _unitBdrWidth, 
                                              Color _colBdrHeadline, 
                                              List<string> _liColumnSizes, 
                                              bool _fIsHeadlineOnly)
   {
      // create table
      Table oTableGroup = new Table();
      oTableGroup.Borders.Color = Colors.Transparent;

      oTableGroup.Shading.Color = DocumentConstants.clTABLE_HEADLINE_BACKGROUND;

      int nColumnCount = AddColumnsToTableRealSensors(oTableGroup, _liColumnSizes);

      #region headline
      {
         // headline 
         string sName = Properties.Resources.sChName;
         Paragraph oPxName = StringToParagraph(sName, "TextNormalBold");

         sName = Properties.Resources.sChAddress;
         Paragraph oPxAddr = StringToParagraph(sName, "TextNormalBoldCentered");

         sName = Properties.Resources.sChType;
         Paragraph oPxType = StringToParagraph(sName, "TextNormalBoldCentered");

         sName = Properties.Resources.sChState;
         Paragraph oPxState = StringToParagraph(sName, "TextNormalBoldCentered");

         Paragraph oPxSpace = StringToParagraph(String.Empty, "TextNormalBold");

         // now initialize the h line
         List<Paragraph> liHeadline = new List<Paragraph>()
            {
               oPxName,
               oPxSpace,
               oPxAddr,
               oPxType,
               oPxState
            };

         AddRowToTableRealSensors(m_ConfigDocument, oTableGroup, liHeadline, false);
      }
      #endregion headline

      if (_fIsHeadlineOnly == true)
      {
         Edge edge = (Edge.Box | Edge.Interior);
         oTableGroup.SetEdge(0, 0, nColumnCount, 1, edge, _styleBdr, _unitBdrWidth, _colBdrHeadline);
      }
      else
      {
         Edge edge = (Edge.Top | Edge.Left | Edge.Right | Edge.Interior);
         oTableGroup.SetEdge(0, 0, nColumnCount, 1, edge, _styleBdr, _unitBdrWidth, _colBdrHeadline);
      }

      oTableGroup.Format.Shading.Color = Colors.WhiteSmoke;

      return oTableGroup;
   }



   /// <summary>
   /// Reports real sensors that are not fully assigned. Sensors in state dasNotAssigned come first,
   /// then those partially assigned. Each sensor gets its own table: the first row is the sensor,
   /// the indented rows are its free instances.
   /// </summary>
   private void CreateTableRealSensors(EnumDaliSystem _system)
   {
      // table border style
      BorderStyle bs = BorderStyle.Single;
      Unit bvLineThickness = new Unit(0.5);
      Color bvLineColorGroup = DocumentConstants.clTABLE_BORDER;
      Color bvLineColorListOpen = DocumentConstants.clTABLE_BORDER;
      Color bvLineColorListBottom = DocumentConstants.clTABLE_BORDER;
      Color bvLineColorListSpace = DocumentConstants.clTABLE_BORDER;
      Color bvLineColorListClose = DocumentConstants.clTABLE_BORDER;

      Section section = GetSectionForDaliSystem(_system);
      IDaliRealSensorManager daliRealSensorManager = GetDaliRealSensorManagerForDaliSystem(_system);

      // short line table headlines
      List<string> liColumnSizes = DocumentConstantsDaliSensors.liCOLUMN_SIZES_REAL_SENSORS;

      #region get data
      // sensor channels
      List<IDaliRealSensor> allRealSensors = new List<IDaliRealSensor>();

      List<IDaliRealSensor> liNotAssigned = new List<IDaliRealSensor>();
      // Two separate queries fix the order in the report: all unassigned sensors before all
      // partially assigned ones.
      liNotAssigned = daliRealSensorManager.GetEnumerableOfDaliRealSensorsMatch(null, EnumDaliSensorAssignmentState.dasNotAssigned).ToList();

      List<IDaliRealSensor> liPartiallyAssigned = new List<IDaliRealSensor>();
      liPartiallyAssigned = daliRealSensorManager.GetEnumerableOfDaliRealSensorsMatch(null, EnumDaliSensorAssignmentState.dasPartiallyAssigned).ToList();

      allRealSensors.AddRange(liNotAssigned);
      allRealSensors.AddRange(liPartiallyAssigned);

      // get group data
      int nRealSensors = allRealSensors.Count;
      #endregion get data


      #region create group tables
      // no group at all ,but still a headline to explain
      if (nRealSensors == 0)
      {
         Paragraph oPxNoGroupInfo = StringToParagraph(Properties.Resources.sDocTxtNoUnassignedSensors, "Normal");
         section.Add(oPxNoGroupInfo);
         return;
      }

      Table tableGroupHeader = CreateTableHeaderRealSensors(bs, 
                                                            bvLineThickness, 
                                                            bvLineColorGroup, 
                                                            liColumnSizes, 
                                                            (nRealSensors == 0));
      section.Add(tableGroupHeader);

      int shIndex = 0;
      // each address in an own row
      foreach (IDaliRealSensor realSensor in allRealSensors)
      {
         // create table
         Table tableGroupDetail = new Table();
         int rowCounter = 0;

         int nColumnCount = AddColumnsToTableRealSensors(tableGroupDetail, liColumnSizes);

         #region full group line
         {
            List<Paragraph> paragraphs = GetParagraphsWithRealSensorContent(realSensor);

            AddRowToTableRealSensors(m_ConfigDocument, tableGroupDetail, paragraphs, false);
            Edge ed = (Edge.Box | Edge.Interior);
            tableGroupDetail.SetEdge(0, rowCounter, nColumnCount, 1, ed, bs, bvLineThickness, bvLineColorListOpen);
            rowCounter++;
         }
         #endregion full group line

         #region real sensors
         {
            // write all assigned device into a row one by one
            int shLine = 0;
            foreach (IDaliRealSensorInstance realSensorInstance in realSensor.SensorInstances)
            {
               // Only instances that are still unassigned and of a supported type get a row. For
               // example, a sensor with four instances, one assigned and one unsupported, shows
               // two instance rows.
               if (!realSensorInstance.IsAssigned && realSensorInstance.HasSupportedType)
               {
                  List<Paragraph> paragraphs = GetParagraphsWithRealSensorInstanceContent(realSensorInstance);

                  AddRowToTableRealSensors(m_ConfigDocument, tableGroupDetail, paragraphs, true);

                  shLine++;
               }
            }

            #region each and each of the boundaries
            // The same border layout as the group lamp rows, covering only the instance rows
            // actually written.
            tableGroupDetail.SetEdge(0, rowCounter, 1, shLine, Edge.Box, bs, bvLineThickness, bvLineColorListSpace);
            tableGroupDetail.SetEdge(1, rowCounter, (nColumnCount - 1), shLine, (Edge.Box | Edge.Interior), BorderStyle.Single, bvLineThickness, bvLineColorListClose);
            rowCounter = rowCounter + shLine;
            #endregion each and each of the boundaries
         }
         #endregion real sensors

         #region insert table
         shIndex++;
         // The combined count marks the last sensor, after which no spacer row is added.
         if (shIndex < nRealSensors)
         {
            tableGroupDetail.AddRow();
            tableGroupDetail.SetEdge(0, rowCounter, nColumnCount, 1, (Edge.Top | Edge.Left | Edge.Right), bs, bvLineThickness, bvLineColorListBottom);

            // now add the table to the section
            section.Add(tableGroupDetail);
         }
         else
         {
            // now add the table to the section
            section.Add(tableGroupDetail);
         }
         #endregion insert table
      }
      #endregion create group tables
   }

   /// <summary>
   /// Builds the sensor row: name (plus AssignedName on a second line when it differs), short
   /// address, an empty type cell and the assignment symbol. The spacer comes second to match the
   /// merged name cell.
   /// </summary>
   private List<Paragraph> GetParagraphsWithRealSensorContent(IDaliRealSensor _realSensor)
   {
      #region full group line
      // get paragraph with content
      List<String> names = new List<string>();
      names.Add(_realSensor.Name);
      if (_realSensor.Name != _realSensor.AssignedName)
      {
         names.Add(_realSensor.AssignedName);
      }
      Paragraph oPxName = StringListToParagraph(names, "Normal");

      string sName = Convert.ToString(_realSensor.ShortAddress);
      Paragraph oPxAddr = StringToParagraph(sName, "TextNormalCenterd");

      sName = String.Empty;
      Paragraph oPxType = StringToParagraph(sName, "TextNormalCenterd");

      Paragraph oPxState = SensorAssignmentStateToImageParagraph(_realSensor.AssignmentState, "TextNormalBoldCentered");

      Paragraph oPxSpace = StringToParagraph(String.Empty, "Normal");
      #endregion full group line

      List<Paragraph> oParagraphs = new List<Paragraph>
         {
            oPxName, oPxSpace, oPxAddr, oPxType, oPxState
         };

      return oParagraphs;
   }

   /// <summary>
   /// Builds the instance row: empty indentation cell first, then name, instance number and type
   /// from HelperSensorsViews, and the instance's assignment symbol.
   /// </summary>
   private List<Paragraph> GetParagraphsWithRealSensorInstanceContent(IDaliRealSensorInstance _realSensorInstance)
   {
      #region create real instance line
      string sName = _realSensorInstance.Name;
      Paragraph oPxName = StringToParagraph(sName, "Normal");

      sName = HelperSensorsViews.DaliRealSensorInstanceNumber(_realSensorInstance);
      Paragraph oPxAddr = StringToParagraph(sName, "TextNormalCenterd");

      sName = HelperSensorsViews.DaliRealSensorInstanceTypeAsString(_realSensorInstance);
      Paragraph oPxType = StringToParagraph(sName, "TextNormalCenterd");

      Paragraph oPxState = SensorAssignmentStateToImageParagraph(_realSensorInstance.AssignmentState, "TextNormalBoldCentered");
      Paragraph oPxSpace = StringToParagraph(String.Empty, "Normal");

      List<Paragraph> oParagraphs = new List<Paragraph>
         {
            oPxSpace, oPxName, oPxAddr, oPxType, oPxState
         };
      return oParagraphs;
      #endregion create real instance line
   }
   #endregion methods
   #endregion real sensors
   #endregion document helpers (and methods) for the tables for dali sensors


   #region methods
   private void FillCover()
   {
      // Add main headline
      String sHeadline = String.Format(Properties.Resources.sDocFormatMainHeader, m_device.Product.Text);
      // The main heading inserts the device's product text into the resource format string.
      CreateHeadline(m_SectionCover, sHeadline, "Heading1");

      #region common info
      // The common info table comes straight after the main heading, before the device info
      // heading.
      CreateTableCommonInfo(m_SectionCover);
      #endregion common info

      #region devices info
      sHeadline = Properties.Resources.sDocTxtDeviceInfo;
      CreateHeadline(m_SectionCover, sHeadline, "Heading2");

      CreateTableDeviceInfo(m_SectionCover);
      #endregion devices info

      #region explanation
      sHeadline = Properties.Resources.sDocTxtExplanation;
      // The legend heading uses the Legend style; each legend below gets its own Heading3 and
      // table.
      CreateHeadline(m_SectionCover, sHeadline, "Legend");

      // groups
      sHeadline = Properties.Resources.sDocTxtGroupType;
      CreateHeadline(m_SectionCover, sHeadline, "Heading3");

      CreateTableExplanationGroup(m_SectionCover);

      // single devices
      sHeadline = Properties.Resources.sDocTxtDeviceType;
      CreateHeadline(m_SectionCover, sHeadline, "Heading3");

      CreateTableExplanationDevice(m_SectionCover);

      // state
      sHeadline = Properties.Resources.sDocTxtGroupAndDeviceState;
      CreateHeadline(m_SectionCover, sHeadline, "Heading3");

      CreateTableExplanationState(m_SectionCover);

      // sensor channel states
      if (m_bProductVersion >= 2)
      {
         // sensor channels types
         sHeadline = Properties.Resources.sDocTxtSensorChannelType;
         // Sensor legends appear only for product version 2 or more, matching the sensor sections
         // FillDaliSystem adds for the same versions.
         CreateHeadline(m_SectionCover, sHeadline, "Heading3");

         CreateTableExplanationSensorChannelTypes(m_SectionCover);

         // sensor instance types
         sHeadline = Properties.Resources.sDocTxtSensorInstanceType;
         CreateHeadline(m_SectionCover, sHeadline, "Heading3");

         CreateTableExplanationSensorInstanceTypes(m_SectionCover);

         // sensor states
         sHeadline = Properties.Resources.sDocTxtSensorState;
         CreateHeadline(m_SectionCover, sHeadline, "Heading3");

         CreateTableExplanationSensorState(m_SectionCover);
      }
      #endregion explanation
   }

   /// <summary>
   /// Writes the bus heading, then, unless the bus uses addressing for central control, the groups,
   /// single lamps and unassigned lamps. With central-control addressing, those three parts are
   /// replaced by one hint heading. Sensor parts follow only from product version 2 on and only
   /// when sensors are enabled for this bus; otherwise a hint heading says they are disabled.
   /// </summary>
   private void FillDaliSystem(EnumDaliSystem _system)
   {
      Section section = GetSectionForDaliSystem(_system);

      #region add main headline
      {
         // The resource text is followed by a space and the bus number, for example the system
         // text plus " 1".
         String sHeadline = Properties.Resources.sDocTxtDaliSystem + GetNumberStringForDaliSystem(_system);
         CreateHeadline(section, sHeadline, "Heading2");
      }
      #endregion add main headline

      IDeviceParameterManager deviceParameterManager = m_databaseManager.DeviceParameters;
      // The addressing mode is read per bus, so the two buses of one gateway can show different
      // parts.
      if (deviceParameterManager.HasAddressingForCentralControl(_system) == false)
      {
         #region add groups headline
         {
            String sHeadline = Properties.Resources.sDocTxtProjectedGroups;
            CreateHeadline(section, sHeadline, "Heading3");
         }
         #endregion add groups headline

         #region add group table
         {
            CreateTablesOfGroups(_system);
         }
         #endregion add group table

         #region add single dali devices headline
         {
            String sHeadline = Properties.Resources.sDocTxtProjectedDevices;
            CreateHeadline(section, sHeadline, "Heading3");
         }
         #endregion add single dali devices headline

         #region add single dali devices table 
         {
            CreateTableSingleDevices(_system);
         }
         #endregion add single dali devices table 

         #region add not assigned dali devices headline
         {
            String sHeadline = Properties.Resources.sDocTxtNotAssignedDevices;
            CreateHeadline(section, sHeadline, "Heading3");
         }
         #endregion add not assigned dali devices headline

         #region add not assigned dali devices table
         {
            CreateTableRealDevices(_system);
         }
         #endregion add not assigned dali devices table
      }
      else
      {
         #region add addressing for central control headline
         {
            String sHeadline = Properties.Resources.sHintInfoAddressingForCentralControl;
            CreateHeadline(section, sHeadline, "Heading3");
         }
         #endregion add addressing for central control headline
      }

      if (m_bProductVersion >= 2)
      {
         // A version-2 device with sensors disabled on this bus gets only the hint heading and
         // never touches the sensor managers.
         if (deviceParameterManager.AreDaliSensorsEnabled(_system))
         {
            #region add sensor channel headline
            {
               String sHeadline = Properties.Resources.sDocTxtProjectedSensorChannels;
               CreateHeadline(section, sHeadline, "Heading3");
            }
            #endregion add sensor channel headline

            #region add sensor channel table
            {
               CreateTableSensorChannels(_system);
            }
            #endregion add sensor channel table

            #region add not assigned dali sensor instance headline
            {
               String sHeadline = Properties.Resources.sDocTxtNotAssignedSensors;
               CreateHeadline(section, sHeadline, "Heading3");
            }
            #endregion add not assigned dali sensor instance headline

            #region add not assigned dali sensor instance table
            {
               CreateTableRealSensors(_system);
            }
            #endregion add not assigned dali sensor instance table
         }
         else
         {
            #region add sensors not enabled headline
            {
               String sHeadline = Properties.Resources.sHintInfoDaliSensorsNotEnabled;
               CreateHeadline(section, sHeadline, "Heading3");
            }
            #endregion add sensors not enabled headline
         }
      }
   }

   /// <summary>
   /// Order matters here. The document comes first, then header and footer, since CreateSection
   /// clones them; then the sections in page order: cover, first bus, second bus. m_SectionDali2 is
   /// created only when HasSecondDaliSystem is true, the same test CreateDocumentContent uses
   /// before filling it.
   /// </summary>
   private void CreateAndInitDocument()
   {
      m_ConfigDocument = CreateDocument();
      // Header text is the name built from the device, passed through Truncate with a limit of 44
      // and an ellipsis, next to the documentation logo.
      m_Header = CreateHeader(CSDevice.CreateNameFromDevice(m_device).Truncate(44, "…"),
                              "DocumentationLogo.png");
      m_Footer = CreateFooter();
      m_SectionCover = CreateSection();

      m_SectionDali1 = CreateSection();
      if (HasSecondDaliSystem == true)
      {
         m_SectionDali2 = CreateSection();
      }
   }

   /// <summary>
   /// Drops every reference to the built document, so nothing from one report carries into the
   /// next. The constructor calls it as well, so these fields are null until CreateAndSaveDocument
   /// runs.
   /// </summary>
   private void ResetDocument()
   {
      m_ConfigDocument = null;
      m_Header = null;
      m_Footer = null;

      m_SectionCover = null;

      m_SectionDali1 = null;
      m_SectionDali2 = null;
   }

   /// <summary>
   /// Fills the sections created by CreateAndInitDocument; each Fill method writes only into the
   /// section returned for its bus.
   /// </summary>
   private void CreateDocumentContent()
   {
      #region fill (create) document
      FillCover();

      FillDaliSystem(EnumDaliSystem.Dali1);
      if (HasSecondDaliSystem == true)
      {
         FillDaliSystem(EnumDaliSystem.Dali2);
      }
      #endregion fill (create) document
   }

   /// <summary>
   /// Entry point. It builds the whole document from the current manager data, renders it, writes
   /// it to _sFileNameWithPath and resets the document fields, so repeated calls each produce a
   /// fresh report. The three timestamps mark the start of building, the start of saving and the
   /// end.
   /// </summary>
   public void CreateAndSaveDocument(string _sFileNameWithPath)
   {
      // Capture the start time
      DateTime dtDocuBeginCreate = DateTime.Now;

      CreateAndInitDocument();
      CreateDocumentContent();

      // Capture the time that document creation has ended.
      DateTime dtDocuBeginSaveToFile = DateTime.Now;

      // Saving must follow CreateDocumentContent because rendering reads the finished document;
      // the reset after it frees the document for collection.
      SaveDocumentToFile(_sFileNameWithPath);
      ResetDocument();

      // Capture the end time
      DateTime dtDocuEnd = DateTime.Now;

      // calculate and show performance results
      CalculateAndShowPerformanceInfo(dtDocuBeginCreate,
                                       dtDocuBeginSaveToFile,
                                       dtDocuEnd);
   }

   /// <summary>
   /// RenderDocument lays out the pages and resolves the date, time, page and page-count fields;
   /// only after that does the renderer's PdfDocument hold pages to save.
   /// </summary>
   private void SaveDocumentToFile(string _sFileNameWithPath)
   {
      // Log
      m_log.Debug("Function '{0}.{1}(...)' Start", new object[] { GetType().Name, new StackFrame().GetMethod().Name });

      PdfDocumentRenderer pdfRendererDoc = new PdfDocumentRenderer();
      pdfRendererDoc.Document = m_ConfigDocument;

      pdfRendererDoc.RenderDocument();
      pdfRendererDoc.PdfDocument.Save(_sFileNameWithPath);

      // Log
      m_log.Debug("Function '{0}.{1}(...)' End", new object[] { GetType().Name, new StackFrame().GetMethod().Name });
   }

   /// <summary>
   /// Gets the default filename for the documentation export.
   /// </summary>
   /// <returns></returns>
   public string GetDefaultFileName()
   {
      // Default file name is derived from the project and the current device by CSHelper.
      return (CSHelper.GetDefaultFileName(m_project, m_device));
   }

   /// <summary>
   /// Gets the file filter for the documentation export.
   /// </summary>
   /// <returns></returns>
   public string GetFileFilter()
   {
      // File dialog filter in description|pattern form: the localized text, then (.pdf), then the
      // *.pdf pattern, so only PDF files are listed.
      return (Properties.Resources.sFilterTextDocumentation + @" (.pdf)|*.pdf");
   }

   #region string, row and cell methods
   /// <summary>
   /// Clones the paragraph before adding it, so one paragraph object may feed several cells and
   /// shortening changes only the copy. The width comes from the cell's column, including merged
   /// columns, so MergeRight must already be set on the row.
   /// </summary>
   private static void AddParagraphToCell(Document _document, Row _row, int _nCellIndex, Paragraph _paragraph)
   {
      Cell cell = _row.Cells[_nCellIndex];
      Paragraph paragraph = _paragraph.Clone();
      CheckParagraphTextSizeAndTruncate(_document, cell, ref paragraph);
      cell.Add(paragraph);
   }

   /// <summary>
   /// Acts only when the first element is a Text; paragraphs starting with an image or a date field
   /// are left as they are. Font name and size fall back to the Normal style when the paragraph's
   /// style or font leaves them empty, and a bold font selects XFontStyle.Bold. Each piece of the
   /// split text is measured on its own against the cell width, so words that fit stay whole and
   /// the cell can still wrap; only a piece wider than the whole cell is shortened. Returns whether
   /// anything changed.
   /// </summary>
   private static bool CheckParagraphTextSizeAndTruncate(Document _document, Cell _cell, ref Paragraph _paragraph)
   {
      bool fTextTruncated = false;
      Text text = _paragraph.Elements[0] as Text;
      if (text != null)
      {
         Style normalStyle = _document.Styles["Normal"];
         // content
         string sContent = text.Content;
         // style
         string sStyleName = _paragraph.Style;
         // A style name not found in the document falls back to Normal, so measuring never works
         // without a font.
         Style style = _document.Styles[sStyleName];
         if (style == null)
         {
            style = normalStyle;
         }
         // font
         Font font = style.Font;

         string sFontFamilyName = font.Name;
         if (String.IsNullOrEmpty(sFontFamilyName) == true)
         {
            sFontFamilyName = normalStyle.Font.Name;
         }
         Unit unitFontSize = font.Size;
         if (unitFontSize.IsEmpty == true) // if size is not set, take the size of the normal style
         {
            unitFontSize = normalStyle.Font.Size;
         }
         XFontStyleEx xFontStyle = (font.Bold == true) ? XFontStyleEx.Bold : XFontStyleEx.Regular;

         char[] separators = new char[] { cSPACE, cMINUS };
         // For example, Lamp Hall-Eastwing splits into "Lamp ", "Hall-" and "Eastwing", each
         // ending with its separator.
         string[] subStrings = SplitStringAndKeepSeparator(sContent, separators);
         for (int nIndex = 0; nIndex < subStrings.Length; nIndex++)
         {
            string subString = subStrings[nIndex];
            string sTruncateText = CheckTextSizeAndTruncate(subString, _cell, sFontFamilyName, unitFontSize, xFontStyle);
            if (String.IsNullOrEmpty(sTruncateText) == false)
            {
               // The shortened piece no longer ends with its separator, so the separator is
               // appended again. For example, a too-wide Corridor- may become Corri…- and still
               // join the next piece correctly in the rebuild.
               string separator = GetLastCharIfIsSeparator(subString, separators);
               subStrings[nIndex] = sTruncateText + separator;
               fTextTruncated = true;
            }
         }

         // Content is rewritten only when at least one piece was shortened; otherwise the original
         // text stays untouched.
         if (fTextTruncated == true)
         {
            string sRebuildString = RebuildSplittedString(subStrings);
            text.Content = sRebuildString;
         }
      }

      return fTextTruncated;
   }
   #endregion

   /// <summary>
   /// Returns uppercase hexadecimal without padding, joined by the separator. For example, number
   /// 0x2B with version 0x10 gives 2B 10, and number 0x0A alone shows as A.
   /// </summary>
   private string GetApplicationId(IApplicationProgram _applicationProgram, string _sSeparator = " ")
   {
      string sApplicationNumberHex = Convert.ToString((int)_applicationProgram.ApplicationNumber, 16).ToUpper();
      string sApplicationVersionHex = Convert.ToString(_applicationProgram.ApplicationVersion, 16).ToUpper();

      string retSting = sApplicationNumberHex + _sSeparator + sApplicationVersionHex;

      return retSting;
   }

   /// <summary>
   /// Returns the field for the requested bus unchanged; it is null if the matching InitDaliSensors
   /// method was never called. Values other than Dali1 and Dali2 throw
   /// InvalidEnumArgumentException.
   /// </summary>
   private IDaliRealSensorManager GetDaliRealSensorManagerForDaliSystem(EnumDaliSystem _system)
   {
      IDaliRealSensorManager daliRealSensorManager;
      switch (_system)
      {
         case EnumDaliSystem.Dali1:
            {
               daliRealSensorManager = m_daliRealSensorManager1;
               break;
            }

         case EnumDaliSystem.Dali2:
            {
               daliRealSensorManager = m_daliRealSensorManager2;
               break;
            }

         default:
            {
               throw new InvalidEnumArgumentException(nameof(_system), (int)_system, typeof(EnumDaliSystem));
            }
      }

      return daliRealSensorManager;
   }

   /// <summary>
   /// Same mapping as GetDaliRealSensorManagerForDaliSystem, for the sensor channel managers.
   /// </summary>
   private IDaliSensorChannelManager GetDaliSensorChannelManagerForDaliSystem(EnumDaliSystem _system)
   {
      IDaliSensorChannelManager daliSensorChannelManager;
      switch (_system)
      {
         case EnumDaliSystem.Dali1:
            {
               daliSensorChannelManager = m_daliSensorChannelManager1;
               break;
            }

         case EnumDaliSystem.Dali2:
            {
               daliSensorChannelManager = m_daliSensorChannelManager2;
               break;
            }

         default:
            {
               throw new InvalidEnumArgumentException(nameof(_system), (int)_system, typeof(EnumDaliSystem));
            }
      }

      return daliSensorChannelManager;
   }

   /// <summary>
   /// Gets maximum column width for the contained paragraph of the passed cell.
   /// </summary>
   /// <param name="_cell"></param>
   /// <returns></returns>
   private static Unit GetMaxCellColumnWidthForContent(Cell _cell)
   {
      // Width available for text: the column width minus its left padding, plus the widths of
      // columns covered by MergeRight, minus the right padding of the last column counted. For
      // example, cell 0 with MergeRight 1 gets width0 + width1 - leftPadding0 - rightPadding1.
      Unit unitMaxWidth = _cell.Column.Width - _cell.Column.LeftPadding;
      Unit unitRightPadding = _cell.Column.RightPadding;
      if (_cell.MergeRight > 0)
      {
         // Columns from Index+1 up to but not including Index+1+MergeRight are added, so
         // MergeRight 1 adds exactly the next column; shEnd is capped at the table's last column
         // index.
         int shStart = _cell.Column.Index + 1;
         int shEnd = shStart + _cell.MergeRight;
         if (shEnd >= _cell.Table.Columns.Count)
         {
            shEnd = _cell.Table.Columns.Count - 1;
         }
         for (Int32 nIndex = shStart; nIndex < shEnd; nIndex++)
         {
            Column column = _cell.Table.Columns[nIndex];
            unitMaxWidth += column.Width;
            unitRightPadding = column.RightPadding;
         }
      }
      unitMaxWidth = unitMaxWidth - unitRightPadding;

      return unitMaxWidth;
   }

   /// <summary>
   /// Returns the bus number with a leading space, " 1" or " 2", so it can be appended straight to
   /// the heading text.
   /// </summary>
   private string GetNumberStringForDaliSystem(EnumDaliSystem _system)
   {
      string sNumberString = " ";
      switch (_system)
      {
         case EnumDaliSystem.Dali1:
            {
               sNumberString += "1";
               break;
            }

         case EnumDaliSystem.Dali2:
            {
               sNumberString += "2";
               break;
            }

         default:
            {
               throw new InvalidEnumArgumentException(nameof(_system), (int)_system, typeof(EnumDaliSystem));
            }
      }

      return sNumberString;
   }

   /// <summary>
   /// Maps Dali1 and Dali2 to the real lamp managers; the second is null unless
   /// InitSecondDaliSystem ran.
   /// </summary>
   private IDaliRealDeviceManager GetRealDaliDeviceManagerForDaliSystem(EnumDaliSystem _system)
   {
      IDaliRealDeviceManager realDaliDeviceManager;
      switch (_system)
      {
         case EnumDaliSystem.Dali1:
            {
               realDaliDeviceManager = m_RealDaliDeviceManager1;
               break;
            }

         case EnumDaliSystem.Dali2:
            {
               realDaliDeviceManager = m_RealDaliDeviceManager2;
               break;
            }

         default:
            {
               throw new InvalidEnumArgumentException(nameof(_system), (int)_system, typeof(EnumDaliSystem));
            }
      }

      return realDaliDeviceManager;
   }

   /// <summary>
   /// Maps Dali1 and Dali2 to the virtual device managers that supply the groups and single lamps
   /// of each bus.
   /// </summary>
   private IDaliVirtualDeviceManager GetVirtualDaliDeviceManagerForDaliSystem(EnumDaliSystem _system)
   {
      IDaliVirtualDeviceManager virtualDaliDeviceManager;
      switch (_system)
      {
         case EnumDaliSystem.Dali1:
            {
               virtualDaliDeviceManager = m_VirtualDaliDeviceManager1;
               break;
            }

         case EnumDaliSystem.Dali2:
            {
               virtualDaliDeviceManager = m_VirtualDaliDeviceManager2;
               break;
            }

         default:
            {
               throw new InvalidEnumArgumentException(nameof(_system), (int)_system, typeof(EnumDaliSystem));
            }
      }

      return virtualDaliDeviceManager;
   }

   /// <summary>
   /// m_SectionDali2 is null unless CreateAndInitDocument found a second bus, and
   /// CreateDocumentContent asks for Dali2 only in that case.
   /// </summary>
   private Section GetSectionForDaliSystem(EnumDaliSystem _system)
   {
      Section section;
      switch (_system)
      {
         case EnumDaliSystem.Dali1:
            {
               section = m_SectionDali1;
               break;
            }

         case EnumDaliSystem.Dali2:
            {
               section = m_SectionDali2;
               break;
            }

         default:
            {
               throw new InvalidEnumArgumentException(nameof(_system), (int)_system, typeof(EnumDaliSystem));
            }
      }

      return section;
   }

   #region static helper methods
   /// <summary>
   /// Joins a file name to the images folder; whether the file exists is only seen when the
   /// document is rendered.
   /// </summary>
   private string MakeImagePath(string _sHeaderImage)
   {
      string sImagePath = Path.Combine(m_sImagePath, _sHeaderImage);
      return sImagePath;
   }
   #endregion static helper methods
   #endregion methods


   #region methods for tile helper (and methods) and other helper methods
   /// <summary>
   /// Called to fire the DebugMessageEvent event.
   /// </summary>
   protected void FireDebugMessageEvent(DebugMessageEventArgs e)
   {
      // The null-conditional call raises the event only when a handler is attached, so having no
      // subscribers causes no exception.
      DebugMessageEvent?.Invoke(this, e);
   }

   private void LogDebugMsg(string _sFormat, params object[] _obj)
   {
      // Each message goes both to the logger and to ShowDebugMsg with the same format and
      // arguments.
      m_log.Debug(_sFormat, _obj);
      ShowDebugMsg(_sFormat, _obj);
   }

   private void LogDebugMsgList(List<string> _liMessages)
   {
      foreach (string sMessage in _liMessages)
      {
         // Each message is passed as a format string with no arguments.
         LogDebugMsg(sMessage);
      }
   }

   private void ShowDebugMsg(string _sFormat, params object[] _obj)
   {
   }

   private void CalculateAndShowPerformanceInfo(DateTime _dtDocuBeginCreate, 
                                                DateTime _dtDocuBeginSaveToFile, 
                                                DateTime _dtDocuEnd)
   {
   }

   private void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
   {
   }
   #endregion methods for tile helper (and methods) and other helper methods

   #region methods for truncate texts
   /// <summary>
   /// Returns the last character as a string when it is one of the separators, else an empty
   /// string. For example, Hall- gives -, East gives an empty string, and empty text or no
   /// separators also give an empty string.
   /// </summary>
   public static string GetLastCharIfIsSeparator(string _sText, char[] _acSeparators)
   {
      if (String.IsNullOrEmpty(_sText) == true)
      {
         return (String.Empty);
      }
      if ((_acSeparators == null) || (_acSeparators.Length == 0))
      {
         return (String.Empty);
      }
      string sResult = String.Empty;
      char last = _sText.Last();
      if (_acSeparators.Contains(last) == true)
      {
         sResult = last.ToString();
      }

      return (sResult);
   }

   /// <summary>
   /// Plain concatenation is enough because SplitStringAndKeepSeparator keeps each separator at the
   /// end of its piece: "Lamp ", "Hall-", "East" rebuild to Lamp Hall-East. Null or empty input
   /// gives an empty string.
   /// </summary>
   public static string RebuildSplittedString(string []_asSubStrings)
   {
      string sResult = String.Empty;

      // no separators given
      if ((_asSubStrings == null) || (_asSubStrings.Length == 0))
      {
         return (sResult);
      }
      for (int i = 0; i < _asSubStrings.Length; i++)
      {
         string sSubString = _asSubStrings[i];
         sResult += sSubString;
      }

      return (sResult);
   }

   /// <summary>
   /// Split string and keep the separator chars
   /// </summary>
   /// <param name="_sText"></param>
   /// <param name="_acSeparators"></param>
   /// <returns></returns>
   public static string[] SplitStringAndKeepSeparator(string _sText, char[] _acSeparators)
   {
      // Builds a lookbehind pattern such as (?<=[ -]) and splits at the zero-width position after
      // each separator, so no character is lost: Lamp Hall-East gives "Lamp ", "Hall-" and "East".
      // Missing separators default to a space, and empty text gives an empty array. The minus is
      // read as a literal because it is the last character in the class.
      string[] asResult = new string[0];

      // no string given
      if (String.IsNullOrEmpty(_sText) == true)
      {
         return (asResult);
      }
      // no separators given
      if ((_acSeparators == null) || (_acSeparators.Length == 0))
      {
         _acSeparators = new char[1] { ' ' };
      }
      string sSeparatorChars = "(?<=[";
      for (int i = 0; i < _acSeparators.Length; i++)
      {
         char cSeparator = _acSeparators[i];
         sSeparatorChars += cSeparator.ToString();
      }
      sSeparatorChars += "])";

      asResult = Regex.Split(_sText, sSeparatorChars);

      return (asResult);
   }

   /// <summary>
   /// Check text if the complete text can be show in cell. Split text for having
   /// the chance to crop after a separator like space or a minus.
   /// </summary>
   /// <param name="_sText"></param>
   /// <param name="_cell"></param>
   /// <param name="_sFontFamilyName"></param>
   /// <param name="_unitFontSize"></param>
   /// <param name="_xFontStyle"></param>
   /// <returns></returns>
   private static string CheckTextSizeAndTruncate(string _sText, 
                                                  Cell _cell, 
                                                  string _sFontFamilyName, 
                                                  Unit _unitFontSize, 
                                                  XFontStyleEx _xFontStyle)
   {
      // Returns an empty string when the text fits, which callers read as no change. Otherwise it
      // drops one character at a time from the end, appends an ellipsis and stops at the first
      // candidate that is more than 2 units narrower than the cell width, or at the bare
      // ellipsis when no character is left. For example, a too-wide
      // Conferenceroom tries Conferenceroo…, then Conferencero…, and so on.
      string sRetText = String.Empty;

      // no text given
      if (String.IsNullOrEmpty(_sText) == true)
      {
         return (sRetText);
      }
      // A throwaway PDF page only supplies an XGraphics for measuring; nothing is drawn on it, and
      // it is never saved.
      PdfSharp.Pdf.PdfDocument doc = new PdfSharp.Pdf.PdfDocument();
      PdfSharp.Pdf.PdfPage page = doc.AddPage();
      XGraphics gfx = XGraphics.FromPdfPage(page);

      Unit unitColumnWidth = GetMaxCellColumnWidthForContent(_cell);
      XFont xFont = new XFont(_sFontFamilyName, _unitFontSize, _xFontStyle);
      #region try to truncate and stay in the cell
      XSize size = gfx.MeasureString(_sText, xFont);
      // Cutting starts only when the full text is at least as wide as the cell, while each
      // candidate needs a 2-unit gap. Text narrower than the cell by less than 2 units is
      // therefore kept whole.
      if (size.Width >= unitColumnWidth.Point)
      {
         int shTextLength = _sText.Length;
         bool fFits = false;
         string sTextTruncated;
         do
         {
            shTextLength--;
            sTextTruncated = _sText.Substring(0, shTextLength) + "…";
            XSize sizeTruncated = gfx.MeasureString(sTextTruncated, xFont);
            // two pixel distance is needed
            if ((sizeTruncated.Width + 2.0) < unitColumnWidth.Point)
            {
               fFits = true;
            }
         } while ((fFits == false) && (shTextLength > 0));
         sRetText = sTextTruncated;
      }
      #endregion try to truncate and stay in the cell

      return (sRetText);
   }
   #endregion methods for truncate texts
}
}
