#pragma warning disable 1591
namespace lorroLin.EvroNo {

    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://toolbar.example/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    public class User {
        
        private string timeZoneDisplayField;
        
        private int stateIDField;
        
        private UserStatus userStatusField;
        
        private int countryIDField;
        
        private int timeZoneField;
        
        private int timerSleepField;
        
        private int timerRefreshSleepField;
        
        private int timerSportsSleepField;
        
        private int totalMetroItemsField;
        
        private int cityIDField;
        
        private string countryField;
        
        private string zipCodeField;
        
        private string versionField;
        
        private string stateField;
        
        private string cityField;
        
        private int metroIDField;
        
        private string metroField;
        
        private string iPSField;
        
        private System.DateTime lastLoginField;
        
        private string uIDField;
        
        private long idField;
        
        private MetroItem[] metroItemsField;
        
        private WeatherScale weatherScaleField;
        
        private GlobalSetting[] globalSettingsField;
        
        private UserSetting[] userSettingsField;
        
        private Weather[] weatherField;
        
        private Sports[] sportsField;
        
        private City[] weatherCitiesField;
        
        public string TimeZoneDisplay {
            get {
                return this.timeZoneDisplayField;
            }
            set {
                this.timeZoneDisplayField = value;
            }
        }
        
        public int StateID {
            get {
                return this.stateIDField;
            }
            set {
                this.stateIDField = value;
            }
        }
        
        public UserStatus UserStatus {
            get {
                return this.userStatusField;
            }
            set {
                this.userStatusField = value;
            }
        }
        
        public int CountryID {
            get {
                return this.countryIDField;
            }
            set {
                this.countryIDField = value;
            }
        }
        
        public int TimeZone {
            get {
                return this.timeZoneField;
            }
            set {
                this.timeZoneField = value;
            }
        }
        
        public int TimerSleep {
            get {
                return this.timerSleepField;
            }
            set {
                this.timerSleepField = value;
            }
        }
        
        public int TimerRefreshSleep {
            get {
                return this.timerRefreshSleepField;
            }
            set {
                this.timerRefreshSleepField = value;
            }
        }
        
        public int TimerSportsSleep {
            get {
                return this.timerSportsSleepField;
            }
            set {
                this.timerSportsSleepField = value;
            }
        }
        
        public int TotalMetroItems {
            get {
                return this.totalMetroItemsField;
            }
            set {
                this.totalMetroItemsField = value;
            }
        }
        
        public int CityID {
            get {
                return this.cityIDField;
            }
            set {
                this.cityIDField = value;
            }
        }
        
        public string Country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        public string ZipCode {
            get {
                return this.zipCodeField;
            }
            set {
                this.zipCodeField = value;
            }
        }
        
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        public string State {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }
        
        public string City {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        public int MetroID {
            get {
                return this.metroIDField;
            }
            set {
                this.metroIDField = value;
            }
        }
        
        public string Metro {
            get {
                return this.metroField;
            }
            set {
                this.metroField = value;
            }
        }
        
        public string IPS {
            get {
                return this.iPSField;
            }
            set {
                this.iPSField = value;
            }
        }
        
        public System.DateTime LastLogin {
            get {
                return this.lastLoginField;
            }
            set {
                this.lastLoginField = value;
            }
        }
        
        public string UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
            }
        }
        
        public long ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public MetroItem[] MetroItems {
            get {
                return this.metroItemsField;
            }
            set {
                this.metroItemsField = value;
            }
        }
        
        public WeatherScale WeatherScale {
            get {
                return this.weatherScaleField;
            }
            set {
                this.weatherScaleField = value;
            }
        }
        
        public GlobalSetting[] GlobalSettings {
            get {
                return this.globalSettingsField;
            }
            set {
                this.globalSettingsField = value;
            }
        }
        
        public UserSetting[] UserSettings {
            get {
                return this.userSettingsField;
            }
            set {
                this.userSettingsField = value;
            }
        }
        
        public Weather[] Weather {
            get {
                return this.weatherField;
            }
            set {
                this.weatherField = value;
            }
        }
        
        public Sports[] Sports {
            get {
                return this.sportsField;
            }
            set {
                this.sportsField = value;
            }
        }
        
        public City[] WeatherCities {
            get {
                return this.weatherCitiesField;
            }
            set {
                this.weatherCitiesField = value;
            }
        }
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://toolbar.example/")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    public class MetroItem {
        
        private string urlField;
        
        private string dateStringField;
        
        private string imageURLField;
        
        private string groupNameField;
        
        private System.DateTime createdOnField;
        
        private string titleField;
        
        public string Url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }
        
        public string DateString {
            get {
                return this.dateStringField;
            }
            set {
                this.dateStringField = value;
            }
        }
        
        public string ImageURL {
            get {
                return this.imageURLField;
            }
            set {
                this.imageURLField = value;
            }
        }
        
        public string GroupName {
            get {
                return this.groupNameField;
            }
            set {
                this.groupNameField = value;
            }
        }
        
        public System.DateTime CreatedOn {
            get {
                return this.createdOnField;
            }
            set {
                this.createdOnField = value;
            }
        }
        
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
    }
    
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://toolbar.example/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    public class Team {
        
        private int idField;
        
        private string nameField;
        
        private string uRLField;
        
        public int ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string URL {
            get {
                return this.uRLField;
            }
            set {
                this.uRLField = value;
            }
        }
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://toolbar.example/")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    public class City {
        
        private int cityIDField;
        
        private string cityNameField;
        
        private string longCityNameField;
        
        public int CityID {
            get {
                return this.cityIDField;
            }
            set {
                this.cityIDField = value;
            }
        }
        
        public string CityName {
            get {
                return this.cityNameField;
            }
            set {
                this.cityNameField = value;
            }
        }
        
        public string LongCityName {
            get {
                return this.longCityNameField;
            }
            set {
                this.longCityNameField = value;
            }
        }
    }
    
    [System.Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://toolbar.example/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    public class Sports {
        
        private bool hasGameTimeSetField;
        
        private long userIDField;
        
        private string descriptionField;
        
        private string vScoreField;
        
        private string hScoreField;
        
        private int hTeamIDField;
        
        private int leagueIDField;
        
        private int vTeamIDField;
        
        private string hTeamNameField;
        
        private string vTeamNameField;
        
        private string vUrlField;
        
        private string hUrlField;
        
        private string leagueField;
        
        public bool HasGameTimeSet {
            get {
                return this.hasGameTimeSetField;
            }
            set {
                this.hasGameTimeSetField = value;
            }
        }
        
        public long UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public string VScore {
            get {
                return this.vScoreField;
            }
            set {
                this.vScoreField = value;
            }
        }
        
        public string HScore {
            get {
                return this.hScoreField;
            }
            set {
                this.hScoreField = value;
            }
        }
        
        public int HTeamID {
            get {
                return this.hTeamIDField;
            }
            set {
                this.hTeamIDField = value;
            }
        }
        
        public int LeagueID {
            get {
                return this.leagueIDField;
            }
            set {
                this.leagueIDField = value;
            }
        }
        
        public int VTeamID {
            get {
                return this.vTeamIDField;
            }
            set {
                this.vTeamIDField = value;
            }
        }
        
        public string HTeamName {
            get {
                return this.hTeamNameField;
            }
            set {
                this.hTeamNameField = value;
            }
        }
        
        public string VTeamName {
            get {
                return this.vTeamNameField;
            }
            set {
                this.vTeamNameField = value;
            }
        }
        
        public string VUrl {
            get {
                return this.vUrlField;
            }
            set {
                this.vUrlField = value;
            }
        }
        
        public string HUrl {
            get {
                return this.hUrlField;
            }
            set {
                this.hUrlField = value;
            }
        }
        
        public string League {
            get {
                return this.leagueField;
            }
            set {
                this.leagueField = value;
            }
        }
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://toolbar.example/")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    public class Weather {
        
        private long userIDField;
        
        private string imageURLField;
        
        private string descriptionField;
        
        private string urlField;
        
        public long UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }
        
        public string ImageURL {
            get {
                return this.imageURLField;
            }
            set {
                this.imageURLField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public string Url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://toolbar.example/")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    public class UserSetting {
        
        private User mainUserField;
        
        private UserSettingType userSettingTypeField;
        
        private long userIDField;
        
        private string keyField;
        
        private string valueField;
        
        private int keyIDField;
        
        public User MainUser {
            get {
                return this.mainUserField;
            }
            set {
                this.mainUserField = value;
            }
        }
        
        public UserSettingType UserSettingType {
            get {
                return this.userSettingTypeField;
            }
            set {
                this.userSettingTypeField = value;
            }
        }
        
        public long UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }
        
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        public int KeyID {
            get {
                return this.keyIDField;
            }
            set {
                this.keyIDField = value;
            }
        }
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://toolbar.example/")]
    public class GlobalSetting {
        
        private string keyField;
        
        private string valueField;
        
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://toolbar.example/")]
    public enum UserStatus {
        
        Unknown,
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://toolbar.example/")]
    public enum WeatherScale {
        
        Unknown,
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://toolbar.example/")]
    public enum UserSettingType {
        
        UserSetting,
    }
}
#pragma warning restore 1591
