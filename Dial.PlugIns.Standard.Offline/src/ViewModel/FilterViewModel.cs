/*
 * Drives a filter panel over an offline article database. It builds option lists and numeric
 * ranges from a SearchPossibilities summary made by StandardProductInformationProvider, tracks
 * what the user picks, and re-runs a FilterService search after each change, passing results out
 * through the ShowResult event. Choosing a region rebuilds the summary from that region's
 * articles, saves the choice in settings and resets every filter. The _initializing flag makes
 * Search return early while filters are loaded or reset in bulk. Each section header shows its
 * name plus a count of active criteria, and visibility properties hide sections the summary leaves
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Dial.PlugIns.Backend.ArticleSearch.Queries;
using Dial.PlugIns.Models;
using Dial.PlugIns.Models.Filter;
using Dial.PlugIns.Standard.Offline.Controller;
using Dial.PlugIns.Standard.Offline.DataAccess;
using Dial.PlugIns.Standard.Offline.Properties;
using Dial.PlugInComponents.Model;
using Dial.PlugInComponents.Translations;
using Dial.PlugIns.Backend.ArticleSearch.Filter;
using Dial.PlugIns.Models.Queries;
using Dial.PlugIns.Models.Enums;

namespace Dial.PlugIns.Standard.Offline.ViewModel
{
	/// <summary>
	/// ViewModel for all filter views.
	/// </summary>
	internal class FilterViewModel : ViewModelBase
	{
		#region Declaration

		/// <summary>
		/// Source of all articles and regions, and of the label and busy state of the open
		/// database.
		/// </summary>
		private readonly DatabaseAccess _databaseAccess;
		private readonly LoggingController _loggingController;
		private readonly LocalizedConfiguration _config;

		/// <summary>
		/// Summary of the values available in the current article set: all articles, or one
		/// region's. Every Load*Filter method and HideEmptyFilters read it, so it must be replaced
		/// before they run after a region change.
		/// </summary>
		private SearchPossibilities _searchPossibilities;

		/// <summary>
		/// Turns a set of articles into a SearchPossibilities summary. It is used again on each
		/// region change.
		/// </summary>
		private readonly StandardProductInformationProvider _pip;

		/// <summary>
		/// While true, Search returns at once, so setters that fire during bulk loading or
		/// resetting don't each start a search. InitializeFilters always leaves it false when it
		/// finishes, whatever it was before.
		/// </summary>
		private bool _initializing;

		/// <summary>
		/// Each command is created in InitializeCommands, except DatabaseSelectionChangedCommand.
		/// LoadDatabaseSelection creates that one only when more than one database location is
		/// supplied, and it stays null otherwise.
		/// </summary>
		public ICommand RegionSelectionChangedCommand { get; set; }
		public ICommand DatabaseSelectionChangedCommand { get; set; }
		public ICommand Group1SelectionChangedCommand { get; set; }
		public ICommand Group2SelectionChangedCommand { get; set; }
		public ICommand ProductTypeSelectionChangedCommand { get; set; }
		public ICommand ApplicationSelectionChangedCommand { get; set; }
		public ICommand MountingTypeSelectionChangedCommand { get; set; }
		public ICommand LampTypeSelectionChangedCommand { get; set; }
		public ICommand SocketSelectionChangedCommand { get; set; }
		public ICommand LightColourSelectionChangedCommand { get; set; }
		public ICommand LightDistributionSelectionChangedCommand { get; set; }
		public ICommand LightDistributionTypeSelectionChangedCommand { get; set; }
		public ICommand ShapeSelectionChangedCommand { get; set; }
		public ICommand IkSelectionChangedCommand { get; set; }
		public ICommand IpSelectionChangedCommand { get; set; }
		public ICommand LabelSelectionChangedCommand { get; set; }
		public ICommand EmergencyLightingSelectionChangedCommand { get; set; }
		public ICommand EmergencyPowerSupplySelectionChangedCommand { get; set; }
		public ICommand TotalPowerSelectionChangedCommand { get; set; }
		public ICommand LampPowerSelectionChangedCommand { get; set; }
		public ICommand EfficacySelectionChangedCommand { get; set; }
		public ICommand TotalFluxSelectionChangedCommand { get; set; }
		public ICommand LampFluxSelectionChangedCommand { get; set; }
		public ICommand ColourTemperatureSelectionChangedCommand { get; set; }
		public ICommand CriSelectionChangedCommand { get; set; }
		public ICommand ResetCommand { get; set; }

		/// <summary>
		/// Plain auto-properties computed by HideEmptyFilters from the current summary. Their
		/// setters raise no change notification.
		/// </summary>
		public Visibility RegionVisibility { get; set; }
		public Visibility DatabaseVisibility { get; set; }
		public Visibility Group1ExpanderVisibility { get; set; }
		public Visibility Group2ExpanderVisibility { get; set; }
		public Visibility ApplicationAreaExpanderVisibility { get; set; }
		public Visibility ProductTypesVisibility { get; set; }
		public Visibility ApplicationsVisibility { get; set; }
		public Visibility MountingExpanderVisibility { get; set; }
		public Visibility MountingTypesVisibility { get; set; }
		public Visibility InstallationDimensionsVisibility { get; set; }
		public Visibility LampTypeExpanderVisibility { get; set; }
		public Visibility SocketExpanderVisibility { get; set; }
		public Visibility LightColourVisibility { get; set; }
		public Visibility LightDistributionExpanderVisibility { get; set; }
		public Visibility LightDistributionsVisibility { get; set; }
		public Visibility LightDistributionTypesVisibility { get; set; }
		public Visibility ShapeAndDimensionsExpanderVisibility { get; set; }
		public Visibility ShapesVisibility { get; set; }
		public Visibility DimensionsVisibility { get; set; }
		public Visibility SafetyExpanderVisibility { get; set; }
		public Visibility IpVisibility { get; set; }
		public Visibility IkVisibility { get; set; }
		public Visibility LabelsVisibility { get; set; }
		public Visibility EmergencyExpanderVisibility { get; set; }
		public Visibility EmergencyLightingVisibility { get; set; }
		public Visibility EmergencyPowerSupplyVisibility { get; set; }

		/// <summary>
		/// Set only when more than one database location is supplied, and left null otherwise.
		/// </summary>
		public List<SearchTableLocationInformation> Databases { get; set; }

		private List<string> _regions;
		/// <summary>
		/// The first entry is always Translations.Region. It stands for no region, and other code
		/// detects that choice by comparing with Regions.First().
		/// </summary>
		public List<string> Regions
		{
			get => _regions;
			set
			{
				_regions = value;
				RaisePropertyChanged("Regions");
			}
		}

		/// <summary>
		/// Option lists like this one are replaced whole by the Load*Filter methods and by
		/// ResetFilters. The setter's notification is what tells bound controls that the content
		/// changed.
		/// </summary>
		private List<string> _group1Elements;
		public List<string> Group1Elements
		{
			get => _group1Elements;
			set
			{
				_group1Elements = value;
				RaisePropertyChanged("Group1Elements");
			}
		}

		private List<string> _group2Elements;
		public List<string> Group2Elements
		{
			get => _group2Elements;
			set
			{
				_group2Elements = value;
				RaisePropertyChanged("Group2Elements");
			}
		}

		/// <summary>
		/// Holds "-" first, which counts as no IP choice in the safety header.
		/// </summary>
		private List<string> _ip;
		public List<string> Ip
		{
			get => _ip;
			set
			{
				_ip = value;
				RaisePropertyChanged("Ip");
			}
		}

		/// <summary>
		/// Holds "-" first, which counts as no IK choice in the safety header.
		/// </summary>
		private List<string> _ik;
		public List<string> Ik
		{
			get => _ik;
			set
			{
				_ik = value;
				RaisePropertyChanged("Ik");
			}
		}

		private List<string> _productTypes;
		public List<string> ProductTypes
		{
			get => _productTypes;
			set
			{
				_productTypes = value;
				RaisePropertyChanged("ProductTypes");
			}
		}

		private List<string> _applications;
		public List<string> Applications
		{
			get => _applications;
			set
			{
				_applications = value;
				RaisePropertyChanged("Applications");
			}
		}

		private List<string> _mountingTypes;
		public List<string> MountingTypes
		{
			get => _mountingTypes;
			set
			{
				_mountingTypes = value;
				RaisePropertyChanged("MountingTypes");
			}
		}

		private List<string> _lampTypes;
		public List<string> LampTypes
		{
			get => _lampTypes;
			set
			{
				_lampTypes = value;
				RaisePropertyChanged("LampTypes");
			}
		}

		private List<string> _sockets;
		public List<string> Sockets
		{
		get => _sockets;
			set
			{
				_sockets = value;
				RaisePropertyChanged("Sockets");
			}
		}

		private List<string> _lightDistributions;
		public List<string> LightDistributions
		{
			get => _lightDistributions;
			set
			{
				_lightDistributions = value;
				RaisePropertyChanged("LightDistributions");
			}
		}

		/// <summary>
		/// Holds "-" first, the value that means no light colour in the light colour header.
		/// </summary>
		private List<string> _lightColours;
		public List<string> LightColours
		{
			get => _lightColours;
			set
			{
				_lightColours = value;
				RaisePropertyChanged("LightColours");
			}
		}

		private List<string> _lightDistributionTypes;
		public List<string> LightDistributionTypes
		{
			get => _lightDistributionTypes;
			set
			{
				_lightDistributionTypes = value;
				RaisePropertyChanged("LightDistributionTypes");
			}
		}

		private List<string> _shapes;
		public List<string> Shapes
		{
			get => _shapes;
			set
			{
				_shapes = value;
				RaisePropertyChanged("Shapes");
			}
		}

		private List<string> _labels;
		public List<string> Labels
		{
			get => _labels;
			set
			{
				_labels = value;
				RaisePropertyChanged("Labels");
			}
		}

		/// <summary>
		/// Holds the display values of the summary's EmergencyLighting dictionary.
		/// EmergencyLightingSelectionChanged maps the picked values back to their keys.
		/// </summary>
		private List<string> _emergencyLighting;
		public List<string> EmergencyLighting
		{
			get => _emergencyLighting;
			set
			{
				_emergencyLighting = value;
				RaisePropertyChanged("EmergencyLighting");
			}
		}

		private List<string> _emergencyPowerSupplies;
		public List<string> EmergencyPowerSupplies
		{
			get => _emergencyPowerSupplies;
			set
			{
				_emergencyPowerSupplies = value;
				RaisePropertyChanged("EmergencyPowerSupplies");
			}
		}

		/// <summary>
		/// Preselected in LoadDatabaseSelection to the entry whose label matches the open database.
		/// </summary>
		private SearchTableLocationInformation _selectedDatabase;
		public SearchTableLocationInformation SelectedDatabase
		{
			get => _selectedDatabase;
			set
			{
				_selectedDatabase = value;
				RaisePropertyChanged("SelectedDatabase");
			}
		}

		/// <summary>
		/// RegionSelectionChanged writes the backing field directly, so a region picked in the view
		/// raises no notification from here.
		/// </summary>
		private string _selectedRegion;
		public string SelectedRegion
		{
			get => _selectedRegion;
			set
			{
				_selectedRegion = value;
				RaisePropertyChanged("SelectedRegion");
			}
		}

		/// <summary>
		/// The setter only notifies. IpSelectionChanged writes the field and runs the search.
		/// </summary>
		private string _selectedIp;
		public string SelectedIp
		{
			get => _selectedIp;
			set
			{
				_selectedIp = value;
				RaisePropertyChanged("SelectedIp");
			}
		}

		private string _selectedIk;
		public string SelectedIk
		{
			get => _selectedIk;
			set
			{
				_selectedIk = value;
				RaisePropertyChanged("SelectedIk");
			}
		}

		private string _selectedLightColour;
		public string SelectedLightColour
		{
			get => _selectedLightColour;
			set
			{
				_selectedLightColour = value;
				RaisePropertyChanged("SelectedLightColour");
			}
		}

		/// <summary>
		/// Null means no bound. Dimension setters run a search themselves through
		/// InstallationDimensionsValueChanged, unlike the list filters, which search from their
		/// commands.
		/// </summary>
		private int? _selectedInstallationLengthMin;
		public int? SelectedInstallationLengthMin
		{
			get => _selectedInstallationLengthMin;
			set
			{
				_selectedInstallationLengthMin = value;
				InstallationDimensionsValueChanged("SelectedInstallationLengthMin");
			}
		}

		private int? _selectedInstallationLengthMax;
		public int? SelectedInstallationLengthMax
		{
			get => _selectedInstallationLengthMax;
			set
			{
				_selectedInstallationLengthMax = value;
				InstallationDimensionsValueChanged("SelectedInstallationLengthMax");
			}
		}

		private int? _selectedInstallationWidthMin;
		public int? SelectedInstallationWidthMin
		{
			get => _selectedInstallationWidthMin;
			set
			{
				_selectedInstallationWidthMin = value;
				InstallationDimensionsValueChanged("SelectedInstallationWidthMin");
			}
		}

		private int? _selectedInstallationWidthMax;
		public int? SelectedInstallationWidthMax
		{
			get => _selectedInstallationWidthMax;
			set
			{
				_selectedInstallationWidthMax = value;
				InstallationDimensionsValueChanged("SelectedInstallationWidthMax");
			}
		}

		private int? _selectedInstallationDepthMin;
		public int? SelectedInstallationDepthMin
		{
			get => _selectedInstallationDepthMin;
			set
			{
				_selectedInstallationDepthMin = value;
				InstallationDimensionsValueChanged("SelectedInstallationDepthMin");
			}
		}

		private int? _selectedInstallationDepthMax;
		public int? SelectedInstallationDepthMax
		{
			get => _selectedInstallationDepthMax;
			set
			{
				_selectedInstallationDepthMax = value;
				InstallationDimensionsValueChanged("SelectedInstallationDepthMax");
			}
		}

		/// <summary>
		/// Null means no bound. DimensionsValueChanged notifies, refreshes the shape and dimensions
		/// header and searches.
		/// </summary>
		private int? _selectedLengthMin;
		public int? SelectedLengthMin
		{
			get => _selectedLengthMin;
			set
			{
				_selectedLengthMin = value;
				DimensionsValueChanged("SelectedLengthMin");
			}
		}

		private int? _selectedLengthMax;
		public int? SelectedLengthMax
		{
			get => _selectedLengthMax;
			set
			{
				_selectedLengthMax = value;
				DimensionsValueChanged("SelectedLengthMax");
			}
		}

		private int? _selectedWidthMin;
		public int? SelectedWidthMin
		{
			get => _selectedWidthMin;
			set
			{
				_selectedWidthMin = value;
				DimensionsValueChanged("SelectedWidthMin");
			}
		}

		private int? _selectedWidthMax;
		public int? SelectedWidthMax
		{
			get => _selectedWidthMax;
			set
			{
				_selectedWidthMax = value;
				DimensionsValueChanged("SelectedWidthMax");
			}
		}

		private int? _selectedHeightMin;
		public int? SelectedHeightMin
		{
			get => _selectedHeightMin;
			set
			{
				_selectedHeightMin = value;
				DimensionsValueChanged("SelectedHeightMin");
			}
		}

		private int? _selectedHeightMax;
		public int? SelectedHeightMax
		{
			get => _selectedHeightMax;
			set
			{
				_selectedHeightMax = value;
				DimensionsValueChanged("SelectedHeightMax");
			}
		}

		/// <summary>
		/// ResetFilters sets every expander flag to false.
		/// </summary>
		private bool _group1ExpanderExpanded;
		public bool Group1ExpanderExpanded
		{
			get => _group1ExpanderExpanded;
			set
			{
				_group1ExpanderExpanded = value;
				RaisePropertyChanged("Group1ExpanderExpanded");
			}
		}

		private bool _group2ExpanderExpanded;
		public bool Group2ExpanderExpanded
		{
			get => _group2ExpanderExpanded;
			set
			{
				_group2ExpanderExpanded = value;
				RaisePropertyChanged("Group2ExpanderExpanded");
			}
		}

		private bool _applicationAreaExpanderExpanded;
		public bool ApplicationAreaExpanderExpanded
		{
			get => _applicationAreaExpanderExpanded;
			set
			{
				_applicationAreaExpanderExpanded = value;
				RaisePropertyChanged("ApplicationAreaExpanderExpanded");
			}
		}

		private bool _mountingExpanderExpanded;
		public bool MountingExpanderExpanded
		{
			get => _mountingExpanderExpanded;
			set
			{
				_mountingExpanderExpanded = value;
				RaisePropertyChanged("MountingExpanderExpanded");
			}
		}

		private bool _lampTypeExpanderExpanded;
		public bool LampTypeExpanderExpanded
		{
			get => _lampTypeExpanderExpanded;
			set
			{
				_lampTypeExpanderExpanded = value;
				RaisePropertyChanged("LampTypeExpanderExpanded");
			}
		}

		private bool _socketExpanderExpanded;
		public bool SocketExpanderExpanded
		{
			get => _socketExpanderExpanded;
			set
			{
				_socketExpanderExpanded = value;
				RaisePropertyChanged("SocketExpanderExpanded");
			}
		}

		private bool _powerExpanderExpanded;
		public bool PowerExpanderExpanded
		{
			get => _powerExpanderExpanded;
			set
			{
				_powerExpanderExpanded = value;
				RaisePropertyChanged("PowerExpanderExpanded");
			}
		}

		private bool _fluxExpanderExpanded;
		public bool FluxExpanderExpanded
		{
			get => _fluxExpanderExpanded;
			set
			{
				_fluxExpanderExpanded = value;
				RaisePropertyChanged("FluxExpanderExpanded");
			}
		}

		private bool _lightColourExpanderExpanded;
		public bool LightColourExpanderExpanded
		{
			get => _lightColourExpanderExpanded;
			set
			{
				_lightColourExpanderExpanded = value;
				RaisePropertyChanged("LightColourExpanderExpanded");
			}
		}

		private bool _lightDistributionExpanderExpanded;
		public bool LightDistributionExpanderExpanded
		{
			get => _lightDistributionExpanderExpanded;
			set
			{
				_lightDistributionExpanderExpanded = value;
				RaisePropertyChanged("LightDistributionExpanderExpanded");
			}
		}

		private bool _shapeAndDimensionsExpanderExpanded;
		public bool ShapeAndDimensionsExpanderExpanded
		{
			get => _shapeAndDimensionsExpanderExpanded;
			set
			{
				_shapeAndDimensionsExpanderExpanded = value;
				RaisePropertyChanged("ShapeAndDimensionsExpanderExpanded");
			}
		}

		private bool _safetyExpanderExpanded;
		public bool SafetyExpanderExpanded
		{
			get => _safetyExpanderExpanded;
			set
			{
				_safetyExpanderExpanded = value;
				RaisePropertyChanged("SafetyExpanderExpanded");
			}
		}

		private bool _emergencyExpanderExpanded;
		public bool EmergencyExpanderExpanded
		{
			get => _emergencyExpanderExpanded;
			set
			{
				_emergencyExpanderExpanded = value;
				RaisePropertyChanged("EmergencyExpanderExpanded");
			}
		}
		
		/// <summary>
		/// Built by GetHeaderWithCount from the configured group name and the number of selected
		/// entries.
		/// </summary>
		private string _headerGroup1;
		public string HeaderGroup1
		{
			get => _headerGroup1;
			set
			{
				_headerGroup1 = value;
				RaisePropertyChanged("HeaderGroup1");
			}
		}
		
		private string _headerGroup2;
		public string HeaderGroup2
		{
			get => _headerGroup2;
			set
			{
				_headerGroup2 = value;
				RaisePropertyChanged("HeaderGroup2");
			}
		}
		
		private string _headerApplicationArea;
		public string HeaderApplicationArea
		{
			get => _headerApplicationArea;
			set
			{
				_headerApplicationArea = value;
				RaisePropertyChanged("HeaderApplicationArea");
			}
		}

		private string _headerMounting;
		public string HeaderMounting
		{
			get => _headerMounting;
			set
			{
				_headerMounting = value;
				RaisePropertyChanged("HeaderMounting");
			}
		}

		private string _headerLampType;
		public string HeaderLampType
		{
			get => _headerLampType;
			set
			{
				_headerLampType = value;
				RaisePropertyChanged("HeaderLampType");
			}
		}

		private string _headerSocket;
		public string HeaderSocket
		{
			get => _headerSocket;
			set
			{
				_headerSocket = value;
				RaisePropertyChanged("HeaderSocket");
			}
		}

		private string _headerPower;
		public string HeaderPower
		{
			get => _headerPower;
			set
			{
				_headerPower = value;
				RaisePropertyChanged("HeaderPower");
			}
		}

		private string _headerFlux;
		public string HeaderFlux
		{
			get => _headerFlux;
			set
			{
				_headerFlux = value;
				RaisePropertyChanged("HeaderFlux");
			}
		}

		private string _headerLightColour;
		public string HeaderLightColour
		{
			get => _headerLightColour;
			set
			{
				_headerLightColour = value;
				RaisePropertyChanged("HeaderLightColour");
			}
		}

		private string _headerLightDistribution;
		public string HeaderLightDistribution
		{
			get => _headerLightDistribution;
			set
			{
				_headerLightDistribution = value;
				RaisePropertyChanged("HeaderLightDistribution");
			}
		}
		
		private string _headerShapeAndDimensions;
		public string HeaderShapeAndDimensions
		{
			get => _headerShapeAndDimensions;
			set
			{
				_headerShapeAndDimensions = value;
				RaisePropertyChanged("HeaderShapeAndDimensions");
			}
		}

		private string _headerSafety;
		public string HeaderSafety
		{
			get => _headerSafety;
			set
			{
				_headerSafety = value;
				RaisePropertyChanged("HeaderSafety");
			}
		}

		private string _headerEmergency;
		public string HeaderEmergency
		{
			get => _headerEmergency;
			set
			{
				_headerEmergency = value;
				RaisePropertyChanged("HeaderEmergency");
			}
		}

		/// <summary>
		/// Slider bounds taken from the summary in LoadPowerFilter. A power range counts as active
		/// in the header once the selected bounds move inside them.
		/// </summary>
		public double ValueMinTotalPower { get; set; }
		public double ValueMaxTotalPower { get; set; }

		private double _lowerValueTotalPower;
		/// <summary>
		/// The lower bound is floored and the upper bound ceiled, so the range only widens outward.
		/// For example, 3.7 becomes 3. Setting it does not search; the power command does that.
		/// </summary>
		public double LowerValueTotalPower
		{
			get => _lowerValueTotalPower;
			set
			{
				_lowerValueTotalPower = Math.Floor(value);
				// When the new lower bound exceeds the upper, ValidateValues skips both the
				// notification and the header update, but the rounded value stays stored.
				ValidateValues("LowerValueTotalPower", _lowerValueTotalPower, _upperValueTotalPower, UpdatePowerFilterHeader);
			}
		}

		private double _upperValueTotalPower;
		public double UpperValueTotalPower
		{
			get => _upperValueTotalPower;
			set
			{
				// Ceiling turns 120.2 into 121, so an upper bound is never cut below a fractional
				// maximum.
				_upperValueTotalPower = Math.Ceiling(value);
				ValidateValues("UpperValueTotalPower", _lowerValueTotalPower, _upperValueTotalPower, UpdatePowerFilterHeader);
			}
		}

		/// <summary>
		/// Slider bounds for lamp power, set in LoadPowerFilter from the floored and ceiled summary
		/// values.
		/// </summary>
		public double ValueMinLampPower { get; set; }
		public double ValueMaxLampPower { get; set; }

		private double _lowerValueLampPower;
		public double LowerValueLampPower
		{
			get => _lowerValueLampPower;
			set
			{
				_lowerValueLampPower = Math.Floor(value);
				ValidateValues("LowerValueLampPower", _lowerValueLampPower, _upperValueLampPower, UpdatePowerFilterHeader);
			}
		}

		private double _upperValueLampPower;
		public double UpperValueLampPower
		{
			get => _upperValueLampPower;
			set
			{
				_upperValueLampPower = Math.Ceiling(value);
				ValidateValues("UpperValueLampPower", _lowerValueLampPower, _upperValueLampPower, UpdatePowerFilterHeader);
			}
		}

		/// <summary>
		/// Efficacy slider bounds. They feed the same power header as total and lamp power.
		/// </summary>
		public double ValueMinEfficacy { get; set; }
		public double ValueMaxEfficacy { get; set; }

		private double _lowerValueEfficacy;
		public double LowerValueEfficacy
		{
			get => _lowerValueEfficacy;
			set
			{
				_lowerValueEfficacy = Math.Floor(value);
				ValidateValues("LowerValueEfficacy", _lowerValueEfficacy, _upperValueEfficacy, UpdatePowerFilterHeader);
			}
		}

		private double _upperValueEfficacy;
		public double UpperValueEfficacy
		{
			get => _upperValueEfficacy;
			set
			{
				_upperValueEfficacy = Math.Ceiling(value);
				ValidateValues("UpperValueEfficacy", _lowerValueEfficacy, _upperValueEfficacy, UpdatePowerFilterHeader);
			}
		}

		/// <summary>
		/// Flux slider bounds from LoadLuminousFluxFilter. Changes in the flux ranges refresh the
		/// luminous flux header.
		/// </summary>
		public double ValueMinTotalFlux { get; set; }
		public double ValueMaxTotalFlux { get; set; }

		private double _lowerValueTotalFlux;
		public double LowerValueTotalFlux
		{
			get => _lowerValueTotalFlux;
			set
			{
				_lowerValueTotalFlux = Math.Floor(value);
				ValidateValues("LowerValueTotalFlux", _lowerValueTotalFlux, _upperValueTotalFlux, UpdateLuminousFluxFilterHeader);
			}
		}

		private double _upperValueTotalFlux;
		public double UpperValueTotalFlux
		{
			get => _upperValueTotalFlux;
			set
			{
				_upperValueTotalFlux = Math.Ceiling(value);
				ValidateValues("UpperValueTotalFlux", _lowerValueTotalFlux, _upperValueTotalFlux, UpdateLuminousFluxFilterHeader);
			}
		}

		public double ValueMinLampFlux { get; set; }
		public double ValueMaxLampFlux { get; set; }

		private double _lowerValueLampFlux;
		public double LowerValueLampFlux
		{
			get => _lowerValueLampFlux;
			set
			{
				_lowerValueLampFlux = Math.Floor(value);
				ValidateValues("LowerValueLampFlux", _lowerValueLampFlux, _upperValueLampFlux, UpdateLuminousFluxFilterHeader);
			}
		}

		private double _upperValueLampFlux;
		public double UpperValueLampFlux
		{
			get => _upperValueLampFlux;
			set
			{
				_upperValueLampFlux = Math.Ceiling(value);
				ValidateValues("UpperValueLampFlux", _lowerValueLampFlux, _upperValueLampFlux, UpdateLuminousFluxFilterHeader);
			}
		}

		/// <summary>
		/// Current picks for each list filter. Each handler replaces its list whole, ResetFilters
		/// swaps in fresh empty lists, and FillSearchCriteria hands the lists to the search as they
		/// are.
		/// </summary>
		private List<string> _selectedGroup1Elements = new List<string>();
		private List<string> _selectedGroup2Elements = new List<string>();
		private List<string> _selectedProductTypes = new List<string>();
		private List<string> _selectedApplications = new List<string>();
		private List<string> _selectedMountingTypes = new List<string>();
		private List<string> _selectedLampTypes = new List<string>();
		private List<string> _selectedSockets = new List<string>();
		private List<string> _selectedLightDistributions = new List<string>();
		private List<string> _selectedLightDistributionTypes = new List<string>();
		private List<string> _selectedShapes = new List<string>();
		private List<string> _selectedLabels = new List<string>();
		/// <summary>
		/// The keys are the properties sent to the search. The values are the display text the user
		/// picked, and the header counts the entries.
		/// </summary>
		private Dictionary<EmergencyLightingProperty, string> _selectedEmergencyLighting = new Dictionary<EmergencyLightingProperty, string>();
		private List<string> _selectedEmergencyPowerSupplies = new List<string>();

		public int ValueMinColourTemperature { get; set; }
		public int ValueMaxColourTemperature { get; set; }

		/// <summary>
		/// Colour temperatures are ints and are stored without rounding, unlike the power and flux
		/// ranges.
		/// </summary>
		private int _lowerValueColourTemperature;
		public int LowerValueColourTemperature
		{
			get => _lowerValueColourTemperature;
			set
			{
				_lowerValueColourTemperature = value;
				ValidateValues("LowerValueColourTemperature", _lowerValueColourTemperature, _upperValueColourTemperature, UpdateLightColourFilterHeader);
			}
		}

		private int _upperValueColourTemperature;
		public int UpperValueColourTemperature
		{
			get => _upperValueColourTemperature;
			set
			{
				_upperValueColourTemperature = value;
				ValidateValues("UpperValueColourTemperature", _lowerValueColourTemperature, _upperValueColourTemperature, UpdateLightColourFilterHeader);
			}
		}

		/// <summary>
		/// Upper end of the CRI choice, taken from the summary's ColorRenderingIndex.
		/// </summary>
		public int ValueMaxCri { get; set; }

		private int _valueCri;
		/// <summary>
		/// A value of 0 means no CRI limit. The header counts it only when above 0.
		/// </summary>
		public int ValueCri
		{
			get => _valueCri;
			set
			{
				_valueCri = value;
				// Checks against a fixed lower bound of 0, so a negative value is stored but not
				// notified.
				ValidateValues("ValueCri", 0, _valueCri, UpdateLightColourFilterHeader);
			}
		}
		#endregion

		/// <summary>
		/// Commands are wired and the database choice is prepared first. The summary is then built
		/// from all articles, and the region list is loaded from it. Either a saved region is
		/// restored, narrowing the summary to that region's articles, or all articles are queued
		/// for display. Only after that do the filters load and the empty ones get hidden, so both
		/// use the final summary.
		/// </summary>
		public FilterViewModel(DatabaseAccess databaseAccess, LocalizedConfiguration config, LoggingController loggingController, List<SearchTableLocationInformation> searchTablePaths)
		{
			_databaseAccess = databaseAccess;
			_config = config;
			_loggingController = loggingController;
			InitializeCommands();
			LoadDatabaseSelection(searchTablePaths);
			_pip = new StandardProductInformationProvider();
			_searchPossibilities = _pip.GetProductInformation(_databaseAccess.Articles.Values);
			_initializing = true;
			LoadRegionFilter();
			_initializing = false;
			if (LoadLastRegion())
			{
				// Finds the region entry by the restored name and rebuilds the summary from the
				// articles that region uses.
				_searchPossibilities = _pip.GetProductInformation(_databaseAccess.Regions.FirstOrDefault(r => r.Value.Name.Equals(SelectedRegion)).Value.UsedInArticles);
			}
			else
			{
				LoadAllArticles();
			}

			InitializeFilters();
			HideEmptyFilters();
		}

		/// <summary>
		/// Offers a choice only when there are at least two locations. One of them must carry the
		/// open database's label, because First throws InvalidOperationException when none matches.
		/// </summary>
		private void LoadDatabaseSelection(List<SearchTableLocationInformation> searchTablePaths)
		{
			if (searchTablePaths.Count > 1)
			{
				Databases = searchTablePaths;
				DatabaseVisibility = Visibility.Visible;
				SelectedDatabase = Databases.First(x => x.DatabaseLabel.Equals(_databaseAccess.DatabaseLabel));
				DatabaseSelectionChangedCommand = new RelayCommand(DatabaseSelectionChanged);
			}
			else
			{
				DatabaseVisibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Returns false for an empty setting, a name missing from the current region list, or the
		/// placeholder entry; each of these leaves the all-articles view. Otherwise it selects the
		/// region and queues Search at Loaded priority. The search then runs after the constructor
		/// has loaded the filters and cleared _initializing, and after ShowResult has had a chance
		/// to get subscribers.
		/// </summary>
		private bool LoadLastRegion()
		{
			var region = Settings.Default.LastRegion;
			if (string.IsNullOrEmpty(region) || !Regions.Contains(region) || region.Equals(Regions.First()))
			{
				return false;
			}
			SelectedRegion = region;
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(Search));
			return true;
		}

		/// <summary>
		/// Deferred the same way as the restored-region search: raising ShowResult inside the
		/// constructor would reach no subscriber.
		/// </summary>
		private void LoadAllArticles()
		{
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => InvokeShowResult(_databaseAccess.Articles.Values.ToList())));
		}

		/// <summary>
		/// Loads every section from the current summary with searching suppressed. This matters
		/// because several loaders go through range setters and headers that would otherwise fire
		/// in a row.
		/// </summary>
		private void InitializeFilters()
		{
			_initializing = true;
			LoadGroup1Filter();
			LoadGroup2Filter();
			LoadApplicationAreaFilter();
			LoadMountingFilter();
			LoadLampTypeFilter();
			LoadSocketFilter();
			LoadPowerFilter();
			LoadLuminousFluxFilter();
			LoadLightColourFilter();
			LoadLightDistributionFilter();
			LoadCaseFilter();
			LoadSafetyFilter();
			LoadEmergencyFilter();
			_initializing = false;
		}

		/// <summary>
		/// A region filter needs more than two entries, because the first is the placeholder. For
		/// example, the placeholder plus one real region makes 2, so it stays collapsed. Group and
		/// emergency lists need at least two values. Other lists need any value. Each expander
		/// collapses only when all of its inner parts do.
		/// </summary>
		private void HideEmptyFilters()
		{
			RegionVisibility = Regions.Count() > 2 ? Visibility.Visible : Visibility.Collapsed;

			Group1ExpanderVisibility = _searchPossibilities.Group1Names.Count() > 1 ? Visibility.Visible : Visibility.Collapsed;
			Group2ExpanderVisibility = _searchPossibilities.Group2Names.Count() > 1 ? Visibility.Visible : Visibility.Collapsed;

			ProductTypesVisibility = _searchPossibilities.ProductTypes.Any() ? Visibility.Visible : Visibility.Collapsed;
			ApplicationsVisibility = _searchPossibilities.Applications.Any() ? Visibility.Visible : Visibility.Collapsed;
			// The expander collapses only when both inner lists are empty, and shows again after a
			// later region change that fills either.
			ApplicationAreaExpanderVisibility = ProductTypesVisibility == Visibility.Collapsed && ApplicationsVisibility == Visibility.Collapsed ? Visibility.Collapsed : Visibility.Visible;

			MountingTypesVisibility = _searchPossibilities.MountingTypes.Any() ? Visibility.Visible : Visibility.Collapsed;
			InstallationDimensionsVisibility = InstallationDimensionsFilled() ? Visibility.Visible : Visibility.Collapsed;
			MountingExpanderVisibility = MountingTypesVisibility == Visibility.Collapsed && InstallationDimensionsVisibility == Visibility.Collapsed ? Visibility.Collapsed : Visibility.Visible;

			LampTypeExpanderVisibility = _searchPossibilities.LampTypes.Any() ? Visibility.Visible : Visibility.Collapsed;

			// A socket list holding only the no-socket entry counts as empty.
			SocketExpanderVisibility = SocketsFilled() ? Visibility.Visible : Visibility.Collapsed;

			LightColourVisibility = _searchPossibilities.LightColours.Any() ? Visibility.Visible : Visibility.Collapsed;

			LightDistributionsVisibility = _searchPossibilities.LightDistributions.Any() ? Visibility.Visible : Visibility.Collapsed;
			LightDistributionTypesVisibility = _searchPossibilities.LightDistributionTypes.Any() ? Visibility.Visible : Visibility.Collapsed;
			LightDistributionExpanderVisibility = LightDistributionsVisibility == Visibility.Collapsed && LightDistributionTypesVisibility == Visibility.Collapsed ? Visibility.Collapsed : Visibility.Visible;

			ShapesVisibility = _searchPossibilities.Shapes.Any() ? Visibility.Visible : Visibility.Collapsed;
			DimensionsVisibility = DimensionsFilled() ? Visibility.Visible : Visibility.Collapsed;

			ShapeAndDimensionsExpanderVisibility = ShapesVisibility == Visibility.Collapsed && DimensionsVisibility == Visibility.Collapsed ? Visibility.Collapsed : Visibility.Visible;

			IpVisibility = _searchPossibilities.Ip.Any() ? Visibility.Visible : Visibility.Collapsed;
			IkVisibility = _searchPossibilities.Ik.Any() ? Visibility.Visible : Visibility.Collapsed;
			LabelsVisibility = _searchPossibilities.Labels.Any() ? Visibility.Visible : Visibility.Collapsed;
			SafetyExpanderVisibility = IpVisibility == Visibility.Collapsed && IkVisibility == Visibility.Collapsed && LabelsVisibility == Visibility.Collapsed ? Visibility.Collapsed : Visibility.Visible;

			// Needs at least two emergency lighting values, like the group lists.
			EmergencyLightingVisibility = _searchPossibilities.EmergencyLighting.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
			EmergencyPowerSupplyVisibility = _searchPossibilities.EmergencyPowerSupplies.Count() > 1 ? Visibility.Visible : Visibility.Collapsed;
			EmergencyExpanderVisibility = EmergencyLightingVisibility == Visibility.Collapsed && EmergencyPowerSupplyVisibility == Visibility.Collapsed ? Visibility.Collapsed : Visibility.Visible;
		}

		/// <summary>
		/// Installation dimensions count as present when any of length, depth or width has a
		/// nonzero minimum or maximum in the summary.
		/// </summary>
		private bool InstallationDimensionsFilled()
		{
			if (_searchPossibilities.InstallationLength.Min != 0 || _searchPossibilities.InstallationLength.Max != 0)
			{
				return true;
			}

			if (_searchPossibilities.InstallationDepth.Min != 0 || _searchPossibilities.InstallationDepth.Max != 0)
			{
				return true;
			}

			if (_searchPossibilities.InstallationWidth.Min != 0 || _searchPossibilities.InstallationWidth.Max != 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Treats shape dimensions as present when any of length, width or height has a nonzero
		/// minimum or maximum.
		/// </summary>
		private bool DimensionsFilled()
		{
			if (_searchPossibilities.Length.Min != 0 || _searchPossibilities.Length.Max != 0)
			{
				return true;
			}

			if (_searchPossibilities.Width.Min != 0 || _searchPossibilities.Width.Max != 0)
			{
				return true;
			}

			if (_searchPossibilities.Height.Min != 0 || _searchPossibilities.Height.Max != 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns false for an empty list, and also when the single entry is
		/// Translations.NoSocket. Any other content returns true.
		/// </summary>
		private bool SocketsFilled()
		{
			if (_searchPossibilities.Sockets.Any())
			{
				if (_searchPossibilities.Sockets.Count() == 1 && _searchPossibilities.Sockets.First().Equals(Translations.NoSocket))
				{
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// A minimum and maximum both at 0 mean the summary has no colour temperatures.
		/// FillSearchCriteria then sends no colour temperature range.
		/// </summary>
		private bool ColourTemperatureFilled()
		{
			if (_searchPossibilities.ColorTemperatures.Min == 0 && _searchPossibilities.ColorTemperatures.Max == 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Collapses the expanders, clears the picks, empties the option lists and reloads them
		/// from the current summary. It never calls Search itself; ResetSearch shows the unfiltered
		/// articles afterwards.
		/// </summary>
		public void ResetFilters(bool searchOnReset = true)
		{
			if (!searchOnReset)
			{
				_initializing = true;
			}

			Group1ExpanderExpanded = false;
			Group2ExpanderExpanded = false;
			ApplicationAreaExpanderExpanded = false;
			MountingExpanderExpanded = false;
			LampTypeExpanderExpanded = false;
			SocketExpanderExpanded = false;
			PowerExpanderExpanded = false;
			FluxExpanderExpanded = false;
			LightColourExpanderExpanded = false;
			LightDistributionExpanderExpanded = false;
			ShapeAndDimensionsExpanderExpanded = false;
			SafetyExpanderExpanded = false;
			EmergencyExpanderExpanded = false;

			// Fresh lists are used rather than cleared ones, so the counts the headers read during
			// InitializeFilters start at zero.
			_selectedGroup1Elements = new List<string>();
			_selectedGroup2Elements = new List<string>();
			_selectedProductTypes = new List<string>();
			_selectedApplications = new List<string>();
			_selectedMountingTypes = new List<string>();
			_selectedLampTypes = new List<string>();
			_selectedSockets = new List<string>();
			_selectedLightDistributions = new List<string>();
			_selectedLightDistributionTypes = new List<string>();
			_selectedShapes = new List<string>();
			_selectedLabels = new List<string>();
			_selectedEmergencyLighting = new Dictionary<EmergencyLightingProperty, string>();
			_selectedEmergencyPowerSupplies = new List<string>();

			// Option lists are emptied before InitializeFilters refills them from
			// _searchPossibilities.
			Group1Elements = new List<string>();
			Group2Elements = new List<string>();
			ProductTypes = new List<string>();
			Applications = new List<string>();
			MountingTypes = new List<string>();
			LampTypes = new List<string>();
			Sockets = new List<string>();
			LightDistributions = new List<string>();
			LightDistributionTypes = new List<string>();
			Shapes = new List<string>();
			Labels = new List<string>();
			EmergencyLighting = new List<string>();
			EmergencyPowerSupplies = new List<string>();

			InitializeFilters();

			// InitializeFilters has just cleared the flag, so it is raised again. Otherwise each
			// of the twelve dimension setters below would run its own search.
			_initializing = true;
			SelectedInstallationLengthMin = null;
			SelectedInstallationLengthMax = null;
			SelectedInstallationWidthMin = null;
			SelectedInstallationWidthMax = null;
			SelectedInstallationDepthMin = null;
			SelectedInstallationDepthMax = null;
			SelectedLengthMin = null;
			SelectedLengthMax = null;
			SelectedWidthMin = null;
			SelectedWidthMax = null;
			SelectedHeightMin = null;
			SelectedHeightMax = null;
			_initializing = false;
		}

		/// <summary>
		/// List handlers receive the control's selected items, or the single chosen value for
		/// region, light colour, IP and IK. The range commands ignore their parameter and read the
		/// bound fields instead.
		/// </summary>
		private void InitializeCommands()
		{
			RegionSelectionChangedCommand = new RelayCommand(RegionSelectionChanged);
			Group1SelectionChangedCommand = new RelayCommand(Group1SelectionChanged);
			Group2SelectionChangedCommand = new RelayCommand(Group2SelectionChanged);
			ProductTypeSelectionChangedCommand = new RelayCommand(ProductTypeSelectionChanged);
			ApplicationSelectionChangedCommand = new RelayCommand(ApplicationSelectionChanged);
			MountingTypeSelectionChangedCommand = new RelayCommand(MountingTypeSelectionChanged);
			LampTypeSelectionChangedCommand = new RelayCommand(LampTypeSelectionChanged);
			SocketSelectionChangedCommand = new RelayCommand(SocketSelectionChanged);
			LightColourSelectionChangedCommand = new RelayCommand(LightColourSelectionChanged);
			LightDistributionSelectionChangedCommand = new RelayCommand(LightDistributionSelectionChanged);
			LightDistributionTypeSelectionChangedCommand = new RelayCommand(LightDistributionTypeSelectionChanged);
			ShapeSelectionChangedCommand = new RelayCommand(ShapeSelectionChanged);
			IkSelectionChangedCommand = new RelayCommand(IkSelectionChanged);
			IpSelectionChangedCommand = new RelayCommand(IpSelectionChanged);
			LabelSelectionChangedCommand = new RelayCommand(LabelSelectionChanged);
			EmergencyLightingSelectionChangedCommand = new RelayCommand(EmergencyLightingSelectionChanged);
			EmergencyPowerSupplySelectionChangedCommand = new RelayCommand(EmergencyPowerSupplySelectionChanged);
			TotalPowerSelectionChangedCommand = new RelayCommand(param => TotalPowerSelectionChanged());
			LampPowerSelectionChangedCommand = new RelayCommand(param => LampPowerSelectionChanged());
			EfficacySelectionChangedCommand = new RelayCommand(param => EfficacySelectionChanged());
			TotalFluxSelectionChangedCommand = new RelayCommand(param => TotalFluxSelectionChanged());
			LampFluxSelectionChangedCommand = new RelayCommand(param => LampFluxSelectionChanged());
			ColourTemperatureSelectionChangedCommand = new RelayCommand(param => ColourTemperatureSelectionChanged());
			CriSelectionChangedCommand = new RelayCommand(param => CriSelectionChanged());
			ResetCommand = new RelayCommand(param => ResetSearch());
		}

		/// <summary>
		/// Resets the filters, shows every article of the current region without using
		/// FilterService, then raises ResetArticleSearch.
		/// </summary>
		public void ResetSearch()
		{
			ResetFilters();
			var articles = GetArticlesFromSelectedRegion();
			InvokeShowResult(articles);
			InvokeResetArticleSearch();
		}

		/// <summary>
		/// With the placeholder selected, this returns all articles. Otherwise it returns the
		/// UsedInArticles of the region whose name matches SelectedRegion.
		/// </summary>
		public List<Article> GetArticlesFromSelectedRegion()
		{
			if (_selectedRegion.Equals(Regions.First()))
			{
				return _databaseAccess.Articles.Values.ToList();
			}
			return _databaseAccess.Regions.FirstOrDefault(r => r.Value.Name.Equals(SelectedRegion)).Value.UsedInArticles;
		}

		/// <summary>
		/// Always filters the full article set. Any region restriction reaches FilterService
		/// through the Region field of the criteria.
		/// </summary>
		private void Search()
		{
			if (_initializing)
			{
				return;
			}
			// The criteria are read from the backing fields at call time, so every pick must be
			// stored before Search runs.
			var searchCriteria = FillSearchCriteria();
			var filterService = new FilterService();
			var allArticles = _databaseAccess.Articles.Values.ToList();
			var filteredArticles = filterService.FilterArticles(allArticles, searchCriteria);
			InvokeShowResult(filteredArticles);
		}

		/// <summary>
		/// Collects every current pick into one SearchCriteria. The placeholder region becomes an
		/// empty string. The double ranges always carry the current slider bounds, even when
		/// untouched. Dimension ranges may hold null bounds. The IP, IK and light colour strings
		/// pass unchanged, including "-". Emergency lighting sends only its property keys.
		/// </summary>
		private SearchCriteria FillSearchCriteria()
		{
			return new SearchCriteria
			{
				Region = _selectedRegion.Equals(Regions.First()) ? string.Empty : _selectedRegion,
				Group1 = _selectedGroup1Elements,
				Group2 = _selectedGroup2Elements,
				ProductType = _selectedProductTypes,
				Application = _selectedApplications,
				MountingType = _selectedMountingTypes,
				InstallationLength = new Range(_selectedInstallationLengthMin, _selectedInstallationLengthMax),
				InstallationWidth = new Range(_selectedInstallationWidthMin, _selectedInstallationWidthMax),
				InstallationDepth = new Range(_selectedInstallationDepthMin, _selectedInstallationDepthMax),
				LampType = _selectedLampTypes,
				Socket = _selectedSockets,
				TotalPower = new Range<double>(_lowerValueTotalPower, _upperValueTotalPower),
				LampPower = new Range<double>(_lowerValueLampPower, _upperValueLampPower),
				Efficacy = new Range<double>(_lowerValueEfficacy, _upperValueEfficacy),
				TotalFlux = new Range<double>(_lowerValueTotalFlux, _upperValueTotalFlux),
				LampFlux = new Range<double>(_lowerValueLampFlux, _upperValueLampFlux),
				LightColour = _selectedLightColour,
				ColourTemperature = ColourTemperatureFilled() ? new Range(_lowerValueColourTemperature, _upperValueColourTemperature) : null,
				Cri = _valueCri,
				DcLightDistribution = _selectedLightDistributions,
				LightDistributionType = _selectedLightDistributionTypes,
				Shape = _selectedShapes,
				Length = new Range(_selectedLengthMin, _selectedLengthMax),
				Width = new Range(_selectedWidthMin, _selectedWidthMax),
				Height = new Range(_selectedHeightMin, _selectedHeightMax),
				Ip = _selectedIp,
				Ik = _selectedIk,
				Label = _selectedLabels,
				EmergencyLightingProperties = _selectedEmergencyLighting.Keys.ToList(),
				EmergencyPowerSupply = _selectedEmergencyPowerSupplies
			};
		}

		/// <summary>
		/// Notifies and refreshes the header only when the lower value is not above the upper. For
		/// example, lower 60 and upper 50 leave the view and the header unchanged. The int colour
		/// temperature and CRI values are widened to double here.
		/// </summary>
		private void ValidateValues(string propertyName, double lowerValue, double upperValue, Action updateHeader)
		{
			if (lowerValue <= upperValue)
			{
				RaisePropertyChanged(propertyName);
				updateHeader();
			}
		}
		
		/// <summary>
		/// The setter notifies before AddRange fills the list, so the default collection view is
		/// refreshed afterwards to show the added regions.
		/// </summary>
		private void LoadRegionFilter()
		{
			Regions = new List<string> { Translations.Region };
			Regions.AddRange(_searchPossibilities.Regions);
			var view = CollectionViewSource.GetDefaultView(Regions);
			view.Refresh();
			SelectedRegion = Translations.Region;
		}

		/// <summary>
		/// Like the other list loaders, this copies the summary into a new list and recomputes the
		/// header from the current picks.
		/// </summary>
		private void LoadGroup1Filter()
		{
			Group1Elements = _searchPossibilities.Group1Names.ToList();
			UpdateGroup1FilterHeader();
		}

		private void LoadGroup2Filter()
		{
			Group2Elements = _searchPossibilities.Group2Names.ToList();
			UpdateGroup2FilterHeader();
		}

		private void LoadApplicationAreaFilter()
		{
			ProductTypes = _searchPossibilities.ProductTypes.ToList();
			Applications = _searchPossibilities.Applications.ToList();
			UpdateApplicationAreaFilterHeader();
		}

		private void LoadMountingFilter()
		{
			MountingTypes = _searchPossibilities.MountingTypes.ToList();
			UpdateMountingFilterHeader();
		}

		private void LoadLampTypeFilter()
		{
			LampTypes = _searchPossibilities.LampTypes.ToList();
			UpdateLampTypeFilterHeader();
		}

		private void LoadSocketFilter()
		{
			Sockets = _searchPossibilities.Sockets.ToList();
			UpdateSocketFilterHeader();
		}

		/// <summary>
		/// Summary minimums are floored and maximums ceiled before they become both the selected
		/// range and the slider bounds. For example, 3.7 to 120.2 gives 3 to 121. The .Value calls
		/// require Min and Max to be set.
		/// </summary>
		private void LoadPowerFilter()
		{
			var value = Math.Floor(_searchPossibilities.TotalPower.Min.Value);
			LowerValueTotalPower = value;
			ValueMinTotalPower = value;
			value = Math.Ceiling(_searchPossibilities.TotalPower.Max.Value);
			UpperValueTotalPower = value;
			ValueMaxTotalPower = value;
			
			value = Math.Floor(_searchPossibilities.LampPower.Min.Value);
			LowerValueLampPower = value;
			ValueMinLampPower = value;
			value = Math.Ceiling(_searchPossibilities.LampPower.Max.Value);
			UpperValueLampPower = value;
			ValueMaxLampPower = value;
			
			value = Math.Floor(_searchPossibilities.Efficacy.Min.Value);
			LowerValueEfficacy = value;
			ValueMinEfficacy = value;
			value = Math.Ceiling(_searchPossibilities.Efficacy.Max.Value);
			UpperValueEfficacy = value;
			ValueMaxEfficacy = value;
			// Needed because the setters above refreshed the header before ValueMin and ValueMax
			// had their new values.
			UpdatePowerFilterHeader();
		}

		/// <summary>
		/// Works like LoadPowerFilter for total and lamp flux, with floored minimums and ceiled
		/// maximums.
		/// </summary>
		private void LoadLuminousFluxFilter()
		{
			var value = Math.Floor(_searchPossibilities.TotalFlux.Min.Value);
			LowerValueTotalFlux = value;
			ValueMinTotalFlux = value;
			value = Math.Ceiling(_searchPossibilities.TotalFlux.Max.Value);
			UpperValueTotalFlux = value;
			ValueMaxTotalFlux = value;
			
			value = Math.Floor(_searchPossibilities.LampFlux.Min.Value);
			LowerValueLampFlux = value;
			ValueMinLampFlux = value;
			value = Math.Ceiling(_searchPossibilities.LampFlux.Max.Value);
			UpperValueLampFlux = value;
			ValueMaxLampFlux = value;
			// Recomputed once the flux bounds are stored, for the same reason as the power header.
			UpdateLuminousFluxFilterHeader();
		}

		/// <summary>
		/// Starts the colour list with "-" and refreshes its view after AddRange. Colour
		/// temperature bounds are taken without rounding. CRI is reset to 0, meaning no limit.
		/// </summary>
		private void LoadLightColourFilter()
		{
			LightColours = new List<string>{ "-" };
			LightColours.AddRange(_searchPossibilities.LightColours);
			var view = CollectionViewSource.GetDefaultView(LightColours);
			view.Refresh();
			SelectedLightColour = "-";

			int value = _searchPossibilities.ColorTemperatures.Min.Value;
			LowerValueColourTemperature = value;
			ValueMinColourTemperature = value;
			value = _searchPossibilities.ColorTemperatures.Max.Value;
			UpperValueColourTemperature = value;
			ValueMaxColourTemperature = value;

			ValueMaxCri = _searchPossibilities.ColorRenderingIndex;
			ValueCri = 0;
			// Called at the end so the header compares against the newly stored colour temperature
			// bounds.
			UpdateLightColourFilterHeader();
		}

		private void LoadLightDistributionFilter()
		{
			LightDistributions = _searchPossibilities.LightDistributions.ToList();
			LightDistributionTypes = _searchPossibilities.LightDistributionTypes.ToList();
			UpdateLightDistributionFilterHeader();
		}

		private void LoadCaseFilter()
		{
			Shapes = _searchPossibilities.Shapes.ToList();
			UpdateCaseFilterHeader();
		}

		/// <summary>
		/// IP and IK each get a leading "-" entry, which is preselected, and their views are
		/// refreshed after AddRange. Labels are copied as they are.
		/// </summary>
		private void LoadSafetyFilter()
		{
			Ip = new List<string>{"-"};
			Ip.AddRange(_searchPossibilities.Ip);
			var ipView = CollectionViewSource.GetDefaultView(Ip);
			ipView.Refresh();
			SelectedIp = "-";

			Ik = new List<string>{"-"};
			Ik.AddRange(_searchPossibilities.Ik);
			var ikView = CollectionViewSource.GetDefaultView(Ik);
			ikView.Refresh();
			SelectedIk = "-";

			Labels = _searchPossibilities.Labels.ToList();
			UpdateSafetyFilterHeader();
		}

		/// <summary>
		/// Only the display values of the emergency lighting dictionary are shown. Their keys are
		/// recovered on selection.
		/// </summary>
		private void LoadEmergencyFilter()
		{
			EmergencyLighting = _searchPossibilities.EmergencyLighting.Values.ToList();
			EmergencyPowerSupplies = _searchPossibilities.EmergencyPowerSupplies.ToList();
			UpdateEmergencyFilterHeader();
		}

		/// <summary>
		/// Ignored while the data access reports busy or when no database is passed. The filters
		/// are cleared without a search, and switching the database is left to whoever handles
		/// DatabaseSelected.
		/// </summary>
		private void DatabaseSelectionChanged(object value)
		{
			if (_databaseAccess.IsBusy)
			{
				return;
			}
			
			if (value != null)
			{
				ResetFilters(false);
				var database = (SearchTableLocationInformation)value;
				InvokeDatabaseSelected(database);
			}
		}

		/// <summary>
		/// The choice is saved so the constructor can restore it on the next start; a saved
		/// placeholder is treated as no region there. The summary must be replaced before
		/// ResetSearch, because its InitializeFilters reloads the option lists from it.
		/// HideEmptyFilters then runs against the new summary.
		/// </summary>
		private void RegionSelectionChanged(object value)
		{
			if (value != null)
			{
				_selectedRegion = value.ToString();
				
				Settings.Default.LastRegion = _selectedRegion;
				Settings.Default.Save();
				
				if (_selectedRegion.Equals(Regions.First()))
				{
					_searchPossibilities = _pip.GetProductInformation(_databaseAccess.Articles.Values);
				}
				else
				{
					_searchPossibilities = _pip.GetProductInformation(_databaseAccess.Regions.FirstOrDefault(r => r.Value.Name.Equals(SelectedRegion)).Value.UsedInArticles);
				}
				ResetSearch();
				HideEmptyFilters();
			}
		}

		/// <summary>
		/// Each list handler replaces its picks with the control's selected items, refreshes its
		/// header and searches. Every item must be a string, or Cast throws.
		/// </summary>
		private void Group1SelectionChanged(object values)
		{
			_selectedGroup1Elements = ((IList<object>)values).Cast<string>().ToList();

			UpdateGroup1FilterHeader();
			Search();
		}

		/// <summary>
		/// Same pattern for the second group. The new selection replaces the old one wholesale.
		/// </summary>
		private void Group2SelectionChanged(object values)
		{
			_selectedGroup2Elements = ((IList<object>)values).Cast<string>().ToList();
			UpdateGroup2FilterHeader();
			Search();
		}

		/// <summary>
		/// Product types and applications share one header, whose count is the sum of both
		/// selections.
		/// </summary>
		private void ProductTypeSelectionChanged(object values)
		{
			_selectedProductTypes = ((IList<object>)values).Cast<string>().ToList();
			UpdateApplicationAreaFilterHeader();
			Search();
		}

		private void ApplicationSelectionChanged(object values)
		{
			_selectedApplications = ((IList<object>)values).Cast<string>().ToList();
			UpdateApplicationAreaFilterHeader();
			Search();
		}

		private void MountingTypeSelectionChanged(object values)
		{
			_selectedMountingTypes = ((IList<object>)values).Cast<string>().ToList();
			UpdateMountingFilterHeader();
			Search();
		}

		private void LampTypeSelectionChanged(object values) 
		{
			_selectedLampTypes = ((IList<object>)values).Cast<string>().ToList();
			UpdateLampTypeFilterHeader();
			Search();
		}

		private void SocketSelectionChanged(object values)
		{
			_selectedSockets = ((IList<object>)values).Cast<string>().ToList();
			UpdateSocketFilterHeader();
			Search();
		}

		/// <summary>
		/// A null value keeps the previous colour, but the header is still refreshed and the search
		/// still runs.
		/// </summary>
		private void LightColourSelectionChanged(object value)
		{
			if (value != null)
			{
				_selectedLightColour = value.ToString();
			}
			UpdateLightColourFilterHeader();
			Search();
		}

		/// <summary>
		/// Both distribution lists feed the same header, whose count adds up the two selections.
		/// </summary>
		private void LightDistributionSelectionChanged(object values)
		{
			_selectedLightDistributions = ((IList<object>)values).Cast<string>().ToList();
			UpdateLightDistributionFilterHeader();
			Search();
		}

		private void LightDistributionTypeSelectionChanged(object values)
		{
			_selectedLightDistributionTypes = ((IList<object>)values).Cast<string>().ToList();
			UpdateLightDistributionFilterHeader();
			Search();
		}

		private void ShapeSelectionChanged(object values)
		{
			_selectedShapes = ((IList<object>)values).Cast<string>().ToList();
			UpdateCaseFilterHeader();
			Search();
		}

		/// <summary>
		/// A null value keeps the previous IK choice. The "-" entry passes through as a normal
		/// value.
		/// </summary>
		private void IkSelectionChanged(object value)
		{
			if (value != null)
			{
				_selectedIk = value.ToString();
			}
			
			UpdateSafetyFilterHeader();
			Search();
		}

		/// <summary>
		/// Mirrors IkSelectionChanged for the IP list.
		/// </summary>
		private void IpSelectionChanged(object value)
		{
			if (value != null)
			{
				_selectedIp = value.ToString();
			}
			
			UpdateSafetyFilterHeader();
			Search();
		}

		/// <summary>
		/// Labels add their count to the safety header alongside the IP and IK choices.
		/// </summary>
		private void LabelSelectionChanged(object values)
		{
			_selectedLabels = ((IList<object>)values).Cast<string>().ToList();
			UpdateSafetyFilterHeader();
			Search();
		}

		/// <summary>
		/// Maps the picked display strings back to the summary's dictionary entries. For example,
		/// picking "A" from {P1:"A", P2:"B"} keeps {P1:"A"}. If two keys share a display value,
		/// picking it selects both keys.
		/// </summary>
		private void EmergencyLightingSelectionChanged(object values)
		{
			var selectedEmergencyLighting = ((IList<object>) values).Cast<string>().ToList();
			_selectedEmergencyLighting = _searchPossibilities.EmergencyLighting
				.Where(e => selectedEmergencyLighting.Contains(e.Value))
				.ToDictionary(x => x.Key, y => y.Value);
			UpdateEmergencyFilterHeader();
			Search();
		}

		private void EmergencyPowerSupplySelectionChanged(object values)
		{
			_selectedEmergencyPowerSupplies = ((IList<object>)values).Cast<string>().ToList();
			UpdateEmergencyFilterHeader();
			Search();
		}

		/// <summary>
		/// Range handlers rely on the slider values having already reached the backing fields
		/// through the properties. They only refresh the header and search.
		/// </summary>
		private void TotalPowerSelectionChanged()
		{
			UpdatePowerFilterHeader();
			Search();
		}

		private void LampPowerSelectionChanged()
		{
			UpdatePowerFilterHeader();
			Search();
		}

		private void EfficacySelectionChanged()
		{
			UpdatePowerFilterHeader();
			Search();
		}

		private void TotalFluxSelectionChanged()
		{
			UpdateLuminousFluxFilterHeader();
			Search();
		}

		private void LampFluxSelectionChanged()
		{
			UpdateLuminousFluxFilterHeader();
			Search();
		}

		/// <summary>
		/// Colour temperature and CRI both update the light colour header before searching.
		/// </summary>
		private void ColourTemperatureSelectionChanged()
		{
			UpdateLightColourFilterHeader();
			Search();
		}

		private void CriSelectionChanged()
		{
			UpdateLightColourFilterHeader();
			Search();
		}

		/// <summary>
		/// Runs on every installation dimension set. While _initializing is true, the search is
		/// skipped but the notification and header update still happen.
		/// </summary>
		private void InstallationDimensionsValueChanged(string propertyName)
		{
			RaisePropertyChanged(propertyName);
			UpdateMountingFilterHeader();
			Search();
		}

		/// <summary>
		/// Same as InstallationDimensionsValueChanged, but for the shape dimensions and their
		/// header.
		/// </summary>
		private void DimensionsValueChanged(string propertyName)
		{
			RaisePropertyChanged(propertyName);
			UpdateCaseFilterHeader();
			Search();
		}

		/// <summary>
		/// Falls back to "Group1" when the configured display name is blank.
		/// </summary>
		private void UpdateGroup1FilterHeader()
		{
			var displayName = string.IsNullOrWhiteSpace(_config.Group1DisplayName) ? "Group1" : _config.Group1DisplayName;
			HeaderGroup1 = GetHeaderWithCount(displayName, _selectedGroup1Elements.Count);
		}

		private void UpdateGroup2FilterHeader()
		{
			var displayName = string.IsNullOrWhiteSpace(_config.Group2DisplayName) ? "Group2" : _config.Group2DisplayName;
			HeaderGroup2 = GetHeaderWithCount(displayName, _selectedGroup2Elements.Count);
		}

		/// <summary>
		/// Counts one for each selected product type and each selected application.
		/// </summary>
		private void UpdateApplicationAreaFilterHeader()
		{
			var count = _selectedProductTypes.Count + _selectedApplications.Count;
			HeaderApplicationArea = GetHeaderWithCount(Translations.ApplicationArea, count);
		}

		/// <summary>
		/// Counts each mounting type, plus one per installation dimension with either bound above
		/// 0. A null bound compares as false. For example, two types and a length minimum of 100
		/// give a count of 3.
		/// </summary>
		private void UpdateMountingFilterHeader()
		{
			var count = _selectedMountingTypes.Count;
			if (_selectedInstallationLengthMin > 0 || _selectedInstallationLengthMax > 0)
			{
				count++;
			}
			if (_selectedInstallationWidthMin > 0 || _selectedInstallationWidthMax > 0)
			{
				count++;
			}
			if (_selectedInstallationDepthMin > 0 || _selectedInstallationDepthMax > 0)
			{
				count++;
			}
			HeaderMounting = GetHeaderWithCount(Translations.Mounting, count);
		}

		private void UpdateLampTypeFilterHeader()
		{
			var count = _selectedLampTypes.Count;
			HeaderLampType = GetHeaderWithCount(Translations.LightSource, count);
		}

		private void UpdateSocketFilterHeader()
		{
			int count = _selectedSockets.Count;
			HeaderSocket = GetHeaderWithCount(Translations.Socket, count);
		}

		/// <summary>
		/// Counts each of total power, lamp power and efficacy whose selected range is narrower
		/// than its slider bounds. The count is at most 3.
		/// </summary>
		private void UpdatePowerFilterHeader()
		{
			var count = 0;
			if (_lowerValueTotalPower > ValueMinTotalPower || _upperValueTotalPower < ValueMaxTotalPower)
			{
				count++;
			}
			if (_lowerValueLampPower > ValueMinLampPower || _upperValueLampPower < ValueMaxLampPower)
			{
				count++;
			}
			if (_lowerValueEfficacy > ValueMinEfficacy || _upperValueEfficacy < ValueMaxEfficacy)
			{
				count++;
			}
			HeaderPower = GetHeaderWithCount(Translations.Power, count);
		}

		/// <summary>
		/// Counts total flux and lamp flux the same way, so at most 2.
		/// </summary>
		private void UpdateLuminousFluxFilterHeader()
		{
			var count = 0;
			if (_lowerValueTotalFlux > ValueMinTotalFlux || _upperValueTotalFlux < ValueMaxTotalFlux)
			{
				count++;
			}
			if (_lowerValueLampFlux > ValueMinLampFlux || _upperValueLampFlux < ValueMaxLampFlux)
			{
				count++;
			}
			HeaderFlux = GetHeaderWithCount(Translations.LuminousFlux, count);
		}

		/// <summary>
		/// Counts a real light colour (neither blank nor "-"), a narrowed colour temperature range,
		/// and a CRI above 0.
		/// </summary>
		private void UpdateLightColourFilterHeader()
		{
			var count = 0;
			if (!string.IsNullOrWhiteSpace(_selectedLightColour) && !_selectedLightColour.Equals("-"))
			{
				count++;
			}
			if (_lowerValueColourTemperature > ValueMinColourTemperature || _upperValueColourTemperature < ValueMaxColourTemperature)
			{
				count++;
			}
			if (_valueCri > 0)
			{
				count++;
			}
			HeaderLightColour = GetHeaderWithCount(Translations.LightColour, count);
		}

		private void UpdateLightDistributionFilterHeader()
		{
			var count = _selectedLightDistributions.Count + _selectedLightDistributionTypes.Count;
			HeaderLightDistribution = GetHeaderWithCount(Translations.LightDistribution, count);
		}

		/// <summary>
		/// Counts each selected shape, plus one per dimension with either bound above 0.
		/// </summary>
		private void UpdateCaseFilterHeader()
		{
			var count = _selectedShapes.Count;
			if (_selectedLengthMin > 0 || _selectedLengthMax > 0)
			{
				count++;
			}
			if (_selectedWidthMin > 0 || _selectedWidthMax > 0)
			{
				count++;
			}
			if (_selectedHeightMin > 0 || _selectedHeightMax > 0)
			{
				count++;
			}
			HeaderShapeAndDimensions = GetHeaderWithCount(Translations.ShapeAndDimensions, count);
		}

		/// <summary>
		/// Counts each selected label, plus one each for an IK and an IP choice that is neither
		/// blank nor "-".
		/// </summary>
		private void UpdateSafetyFilterHeader()
		{
			var count = _selectedLabels.Count;
			if (!string.IsNullOrWhiteSpace(_selectedIk) && !_selectedIk.Equals("-"))
			{
				count++;
			}
			if (!string.IsNullOrWhiteSpace(_selectedIp) && !_selectedIp.Equals("-"))
			{
				count++;
			}
			HeaderSafety = GetHeaderWithCount(Translations.Safety, count);
		}

		/// <summary>
		/// Counts the emergency lighting entries picked, plus each selected power supply.
		/// </summary>
		private void UpdateEmergencyFilterHeader()
		{
			var count = _selectedEmergencyLighting.Count + _selectedEmergencyPowerSupplies.Count;
			HeaderEmergency = GetHeaderWithCount(Translations.EmergencyLighting, count);
		}

		/// <summary>
		/// Gives "Power (2)" for a count of 2. A count of 0 or less leaves the bare name.
		/// </summary>
		private string GetHeaderWithCount(string displayName, int count)
		{
			if (count > 0)
			{
				return $"{displayName} ({count})";
			}
			return displayName;
		}

		#region Trigger to Invoke

		/// <summary>
		/// Carries the full article set on startup and reset, and the filtered list after each
		/// search.
		/// </summary>
		public event Action<List<Article>> ShowResult;

		private void InvokeShowResult(List<Article> result)
		{
			ShowResult?.Invoke(result);
		}

		/// <summary>
		/// Raised by ResetSearch after the unfiltered results have been shown.
		/// </summary>
		public event Action ResetArticleSearch;

		private void InvokeResetArticleSearch()
		{
			ResetArticleSearch?.Invoke();
		}

		/// <summary>
		/// Raised when another database is picked, after the filters have been cleared.
		/// </summary>
		public event Action<SearchTableLocationInformation> DatabaseSelected;

		private void InvokeDatabaseSelected(SearchTableLocationInformation database)
		{
			DatabaseSelected?.Invoke(database);
		}
		#endregion
	}
}
