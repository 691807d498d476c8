namespace Dratalix.CS.DaliGwDca
{
	/// <summary>
	/// Resource keys for images. The strings must match the resource names, and some keys differ
	/// from their field names, for example sImgExportImport.
	/// </summary>
	internal class ImageResources
	{
		public const string sImgDummy = "ImgDummy";
		public const string sImgProgress = "ImgProgress";
		public const string sImgWarningYellow = "ImgWarningYellow";
		public const string sImgWarningRed = "ImgWarningRed";
		public const string sImgOK = "ImgOK";
		public const string sImgFailure = "ImgFailure";
		public const string sImgUnknown = "ImgUnknown";
		public const string sImgInfo = "ImgInfo";
		public const string sImgAssign = "ImgAssign";
		public const string sImgDeAssign = "ImgDeAssign";
		public const string sImgDaliCommissioning = "ImgDaliCommissioning";
		public const string sImgDaliCommissioningSensors = "ImgDaliCommissioningSensors";
		public const string sImgDaliTest = "ImgDaliTest";
		public const string sImgHelp = "ImgHelp";
		public const string sImgExportImport = "ImgConfigExportImport";
		public const string sImgNotAssigned = "ImgNotAssigned";
		public const string sImgAssigned = "ImgAssigned";
		public const string sImgCommissioningStateCommissioned = "ImgCommissioningStateCommissioned";
		public const string sImgConfigImport = "ImgConfigImport";
		public const string sImgConfigExport = "ImgConfigExport";
		public const string sImgConfigDocumentation = "ImgConfigDocumentation";
	}
}
