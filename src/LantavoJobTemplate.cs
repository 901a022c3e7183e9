#if SILVERLIGHT_PRISM_BINDING
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
#endif // SILVERLIGHT_PRISM_BINDING
using De.Lantavo.Common;
using De.Lantavo.Common.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
#if !PORTABLE
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
#endif // !PORTABLE
using System.Runtime.Serialization;

///////////////////////////////////////////////////////////////////////////////////////////////////
// IMPORTANT                                                                                     //
// Code generated. Do not change, all your changes will be lost when regenerating those objects! //
// INSTEAD: Modify the appropiate .tt file which is responsible for all objects of this type.    //
///////////////////////////////////////////////////////////////////////////////////////////////////


namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A job task which has been recipe-templated location independent to applied on any printer.
    /// The actual location of what to do resp. on which media to apply is defined by the respective job task 
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(LantavoJobItem))]
    public class LantavoJobTemplate : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoJobTemplate>, ILantavoJobDefinitionEntity, ILantavoValueEquatable<LantavoJobTemplate>, ILantavoValueEqualizable<LantavoJobTemplate>, ILantavoEntityId<Guid>
    {


        public static readonly IEqualityComparer<LantavoJobTemplate> IdComparer = new LantavoTransformationComparer<LantavoJobTemplate,Guid>(x => x.Id);
        #region Constructors

        public LantavoJobTemplate(LantavoJobItem jobItem, Guid templateId, LantavoTemplateType templateType)
            : this()
        {
            JobItem = jobItem;
            Id = templateId;
            TemplateType = templateType;
            DisplayName = string.Empty;
            ClientId = Guid.Empty;
        }

        public LantavoJobTemplate()
        {
        }

        #endregion

        #region Properties
        public static string ParentNavigationPropertyNameStatic { get; } = null;

        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>{"JobItem"};

        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>{"JobItem", "JobItem.JobFiles", "JobItem.JobFiles.JobPages", "JobItem.JobFiles.JobPages.JobAreas", "JobItem.JobFiles.JobPages.JobAreas.JobPanels", "JobItem.JobFiles.JobPages.JobAreas.JobPanels.JobObjects", "JobItem.JobFiles.JobPages.JobAreas.JobPanels.JobObjects.CostTrackingData", "JobItem.JobFiles.JobPages.JobAreas.JobPanels.JobObjects.CostTrackingData.PlaneCoverages", "JobItem.JobFiles.JobPages.JobAreas.HpglSetting", "JobItem.JobFiles.JobPages.JobAreas.HpglSetting.HpglPens", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.ColorExchange", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.ColorExchange.ColorExchanges", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.GreyCorrection", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.GreyCorrection.GreyCorrections", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.ModifyMonochrome", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.SnapGrey", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.SnapBlackWhite", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.AutoThreshold", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.GammaAdjust", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.BlackWhitePoint", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.SharpSmooth", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.ColorExchange", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.ColorExchange.ColorExchanges", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.GreyCorrection", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.GreyCorrection.GreyCorrections", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.ModifyMonochrome", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.SnapGrey", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.SnapBlackWhite", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.AutoThreshold", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.GammaAdjust", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.BlackWhitePoint", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.SharpSmooth", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.ColorExchange", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.ColorExchange.ColorExchanges", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.GreyCorrection", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.GreyCorrection.GreyCorrections", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.ModifyMonochrome", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.SnapGrey", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.SnapBlackWhite", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.AutoThreshold", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.GammaAdjust", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.BlackWhitePoint", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.SharpSmooth", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.ColorExchange", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.ColorExchange.ColorExchanges", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.GreyCorrection", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.GreyCorrection.GreyCorrections", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.ModifyMonochrome", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.SnapGrey", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.SnapBlackWhite", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.AutoThreshold", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.GammaAdjust", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.BlackWhitePoint", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.SharpSmooth", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.ColorExchange", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.ColorExchange.ColorExchanges", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.GreyCorrection", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.GreyCorrection.GreyCorrections", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.ModifyMonochrome", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.SnapGrey", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.SnapBlackWhite", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.AutoThreshold", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.GammaAdjust", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.BlackWhitePoint", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.SharpSmooth", "JobItem.JobFiles.JobPages.JobAreas.PsSetting", "JobItem.JobFiles.FileDetail", "JobItem.JobFiles.FileDetail.PageDetails", "JobItem.JobFiles.FileDetail.PageDetails.ColorSpaceInfos", "JobItem.JobFiles.FileDetail.PageDetails.PageGraphicsEngineError", "JobItem.JobFiles.FileDetail.PageDetails.PageGraphicsEngineError.SetupStringKeyValues", "JobItem.JobFiles.FileDetail.FileGraphicsEngineError", "JobItem.JobFiles.FileDetail.FileGraphicsEngineError.SetupStringKeyValues", "JobItem.JobFiles.ScanSetting", "JobItem.JobFiles.ScanSetting.FilterChainColor", "JobItem.JobFiles.ScanSetting.FilterChainColor.ColorExchange", "JobItem.JobFiles.ScanSetting.FilterChainColor.ColorExchange.ColorExchanges", "JobItem.JobFiles.ScanSetting.FilterChainColor.GreyCorrection", "JobItem.JobFiles.ScanSetting.FilterChainColor.GreyCorrection.GreyCorrections", "JobItem.JobFiles.ScanSetting.FilterChainColor.ModifyMonochrome", "JobItem.JobFiles.ScanSetting.FilterChainColor.SnapGrey", "JobItem.JobFiles.ScanSetting.FilterChainColor.SnapBlackWhite", "JobItem.JobFiles.ScanSetting.FilterChainColor.AutoThreshold", "JobItem.JobFiles.ScanSetting.FilterChainColor.GammaAdjust", "JobItem.JobFiles.ScanSetting.FilterChainColor.BlackWhitePoint", "JobItem.JobFiles.ScanSetting.FilterChainColor.SharpSmooth", "JobItem.JobFiles.ScanSetting.FilterChainMono", "JobItem.JobFiles.ScanSetting.FilterChainMono.ColorExchange", "JobItem.JobFiles.ScanSetting.FilterChainMono.ColorExchange.ColorExchanges", "JobItem.JobFiles.ScanSetting.FilterChainMono.GreyCorrection", "JobItem.JobFiles.ScanSetting.FilterChainMono.GreyCorrection.GreyCorrections", "JobItem.JobFiles.ScanSetting.FilterChainMono.ModifyMonochrome", "JobItem.JobFiles.ScanSetting.FilterChainMono.SnapGrey", "JobItem.JobFiles.ScanSetting.FilterChainMono.SnapBlackWhite", "JobItem.JobFiles.ScanSetting.FilterChainMono.AutoThreshold", "JobItem.JobFiles.ScanSetting.FilterChainMono.GammaAdjust", "JobItem.JobFiles.ScanSetting.FilterChainMono.BlackWhitePoint", "JobItem.JobFiles.ScanSetting.FilterChainMono.SharpSmooth", "JobItem.AccountingSetting", "JobItem.AccountingSetting.AccountingValues"};

        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>{"JobItem.JobFiles.JobPages.JobAreas.JobPanels.JobObjects.CostTrackingData.PlaneCoverages", "JobItem.JobFiles.JobPages.JobAreas.HpglSetting.HpglPens", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.ColorExchange.ColorExchanges", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.GreyCorrection.GreyCorrections", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.ModifyMonochrome", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.SnapGrey", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.SnapBlackWhite", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.AutoThreshold", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.GammaAdjust", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.BlackWhitePoint", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainGray.SharpSmooth", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.ColorExchange.ColorExchanges", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.GreyCorrection.GreyCorrections", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.ModifyMonochrome", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.SnapGrey", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.SnapBlackWhite", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.AutoThreshold", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.GammaAdjust", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.BlackWhitePoint", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.SharpSmooth", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.ColorExchange.ColorExchanges", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.GreyCorrection.GreyCorrections", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.ModifyMonochrome", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.SnapGrey", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.SnapBlackWhite", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.AutoThreshold", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.GammaAdjust", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.BlackWhitePoint", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.SharpSmooth", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.ColorExchange.ColorExchanges", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.GreyCorrection.GreyCorrections", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.ModifyMonochrome", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.SnapGrey", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.SnapBlackWhite", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.AutoThreshold", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.GammaAdjust", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.BlackWhitePoint", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.SharpSmooth", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.ColorExchange.ColorExchanges", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.GreyCorrection.GreyCorrections", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.ModifyMonochrome", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.SnapGrey", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.SnapBlackWhite", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.AutoThreshold", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.GammaAdjust", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.BlackWhitePoint", "JobItem.JobFiles.JobPages.JobAreas.PrintQualitySetting.FilterChainLab.SharpSmooth", "JobItem.JobFiles.JobPages.JobAreas.PsSetting", "JobItem.JobFiles.FileDetail.PageDetails.ColorSpaceInfos", "JobItem.JobFiles.FileDetail.PageDetails.PageGraphicsEngineError.SetupStringKeyValues", "JobItem.JobFiles.FileDetail.FileGraphicsEngineError.SetupStringKeyValues", "JobItem.JobFiles.ScanSetting.FilterChainColor.ColorExchange.ColorExchanges", "JobItem.JobFiles.ScanSetting.FilterChainColor.GreyCorrection.GreyCorrections", "JobItem.JobFiles.ScanSetting.FilterChainColor.ModifyMonochrome", "JobItem.JobFiles.ScanSetting.FilterChainColor.SnapGrey", "JobItem.JobFiles.ScanSetting.FilterChainColor.SnapBlackWhite", "JobItem.JobFiles.ScanSetting.FilterChainColor.AutoThreshold", "JobItem.JobFiles.ScanSetting.FilterChainColor.GammaAdjust", "JobItem.JobFiles.ScanSetting.FilterChainColor.BlackWhitePoint", "JobItem.JobFiles.ScanSetting.FilterChainColor.SharpSmooth", "JobItem.JobFiles.ScanSetting.FilterChainMono.ColorExchange.ColorExchanges", "JobItem.JobFiles.ScanSetting.FilterChainMono.GreyCorrection.GreyCorrections", "JobItem.JobFiles.ScanSetting.FilterChainMono.ModifyMonochrome", "JobItem.JobFiles.ScanSetting.FilterChainMono.SnapGrey", "JobItem.JobFiles.ScanSetting.FilterChainMono.SnapBlackWhite", "JobItem.JobFiles.ScanSetting.FilterChainMono.AutoThreshold", "JobItem.JobFiles.ScanSetting.FilterChainMono.GammaAdjust", "JobItem.JobFiles.ScanSetting.FilterChainMono.BlackWhitePoint", "JobItem.JobFiles.ScanSetting.FilterChainMono.SharpSmooth", "JobItem.AccountingSetting.AccountingValues"};
        /// <summary>
        /// Unique Id of the job template.
        /// </summary>
        [DataMember]
        public Guid Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
					_id = value;
					RaisePropertyChanged("Id");
                }
            }
        }

		private Guid _id;

        [DataMember]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (_displayName != value)
                {
					_displayName = value;
					RaisePropertyChanged("DisplayName");
                }
            }
        }

		private string _displayName;

        [DataMember]
        public LantavoTemplateType TemplateType
        {
            get { return _templateType; }
            set
            {
                if (_templateType != value)
                {
					_templateType = value;
					RaisePropertyChanged("TemplateType");
                }
            }
        }
         
		private LantavoTemplateType _templateType;

        /// <summary>
        /// The clientId is the guid identifier of the customer
        /// </summary>
        [DataMember]
        public Guid ClientId
        {
            get { return _clientId; }
            set
            {
                if (_clientId != value)
                {
					_clientId = value;
					RaisePropertyChanged("ClientId");
                }
            }
        }

		private Guid _clientId;

		/// <summary>
        /// The definition of the job with all location and media independent tasks.
        /// </summary>
        [DataMember]
        public LantavoJobItem JobItem
        {
            get { return _jobItem; }
            set
            {
                if (!ReferenceEquals(_jobItem, value))
                {
                    var previousValue = _jobItem;
                    _jobItem = value;
					FixupJobItem(previousValue);
					RaisePropertyChanged("JobItem");
                }
            }
        }

        private void FixupJobItem(LantavoJobItem previousValue)
        {
		}

		private LantavoJobItem _jobItem;

		#endregion

        #region Navigation Properties

		#endregion

        #region Fixup Methods


		#endregion

		#region Methods

		/// <summary>
        /// This can be used to fix the temporary ids by real permanent, browsing the entire object graph below this and assigning the permanent ids. 
        /// ATTENTION: This is no normal operation, only done manually by developer(s) doing maintenance.
        /// </summary>
        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            if (JobItem != null)
            {
                JobItem.FixTemporaryIdsOnObjectGraph();
            }
        }

        public virtual bool ValueEquals(LantavoJobTemplate other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (other.GetType() != GetType())
            {
                return false;
            }
            if (! ignoreId)
            {
                if (Id != other.Id)
                {
                    return false;
                }
            }
            if (DisplayName != other.DisplayName)
            {
                return false;
            }
            if (TemplateType != other.TemplateType)
            {
                return false;
            }
            if (ClientId != other.ClientId)
            {
                return false;
            }
            if (JobItem == null ? other.JobItem != null : !JobItem.ValueEquals(other.JobItem, ignoreId))
            {
                return false;
            }
            return true;
        }                       

        public void ValueEqualizeTo(LantavoJobTemplate other, Action<Object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }
			                       
            DisplayName = other.DisplayName;           
           
			                      
            TemplateType = other.TemplateType;           
           
			                      
            ClientId = other.ClientId;           
           
			JobItem = LantavoEqualityTools.GetValueEqualized(JobItem, other.JobItem, LantavoJobItem.IdComparer, actionWhenRemoved);
		}

		public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction,
											  Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
											  Action<ILantavoJobDefinitionEntity> finalAction,
											  Func<ILantavoJobDefinitionEntity, bool> exclusion)
		{
			if (exclusion?.Invoke(this) == true)
			{
				return;
			}
			initialAction?.Invoke(this);
			JobItem?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			finalAction?.Invoke(this);
		}

		public virtual string ParentNavigationPropertyName { get { return ParentNavigationPropertyNameStatic; } }

        /// <summary>
        /// These navigation property names are all which are not regarded being a parent in reference to the SAPS Item itself, 
        /// meaning that there must be one call per property name on a userControl when binding the items source. 
        /// </summary>
        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }

        /// <summary>
        /// These navigation property names are all which are not regarded being a parent in reference to the SAPS Item itself, 
        /// meaning that there must be one call per property name on a userControl when binding the items source. 
        /// </summary>
        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }

        /// <summary>
        /// These navigation property paths are all which are not regarded being a parent in reference to the SAPS Item itself, 
        /// meaning that the total object graph must be loaded when coming into the application. This especially counts for large 
        /// UTF-8 strings and also large blob sizes.
        /// </summary>
        public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths { get { return NonParentNavigationPropertyPathsStatic; } }

        /// <summary>
        /// These navigation property paths are all which are not regarded being a parent in reference to the SAPS Item itself, 
        /// meaning that the total object graph must be loaded when coming into the application. This especially counts for large 
        /// UTF-8 strings and also large blob sizes.
        /// </summary>
        public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced { get { return NonParentNavigationPropertyPathsReducedStatic; } }


		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
		}

        /// <summary>
        /// This flag is TRUE when the object is being deserialized, resp. when the OnDeserializing event is fired.
        /// During deserialization no property changed events are raised, meaning that all delta update mechanisms 
        /// no longer work under these circumstances.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
        }

		#endregion

	}
}
