-- The catalogue database Catalogue.dxb (an OLE DB/Access file in the original; SQLite here).
-- Node ids (luminaires, groups, design categories, lamps, modules) share one range; Texts holds
-- their Name, Number and Description by language id, 0 being the default language.
-- MountingType and DialDefined are NULL for a luminaire without a fixed mounting.
CREATE TABLE Luminaires (ArticleNodeID INTEGER PRIMARY KEY, IkRating TEXT, PictureFileID INTEGER, MountingType INTEGER, DialDefined INTEGER);
CREATE TABLE Texts (NodeID INTEGER, Kind TEXT, LCID INTEGER, Content TEXT);
-- Kind 'Group' or 'DesignCategory'; NodeSubType as in Structure.NodeSubType.
CREATE TABLE Categories (NodeID INTEGER PRIMARY KEY, Kind TEXT, NodeSubType INTEGER);
CREATE TABLE ArticleCategories (ArticleNodeID INTEGER, NodeID INTEGER);
CREATE TABLE OptionalMountings (ArticleNodeID INTEGER, MountingType INTEGER, DialDefined INTEGER);
CREATE TABLE MountingTypeNames (MountingType INTEGER, DialDefined INTEGER, LCID INTEGER, Name TEXT);
CREATE TABLE Files (FileID INTEGER PRIMARY KEY, FileName TEXT, Content BLOB);
CREATE TABLE ReducedImages (FileID INTEGER PRIMARY KEY, Content BLOB);
-- e.g. 'DBTimestamp'.
CREATE TABLE DatabaseStatus (Name TEXT PRIMARY KEY, Value TEXT);
-- One light-emitting object per geometry part; sizes in metres.
CREATE TABLE Leos (LeoID INTEGER PRIMARY KEY, ArticleNodeID INTEGER, PhotometryFileID INTEGER, Emergency INTEGER, SizeX REAL, SizeY REAL, SizeZ REAL);
-- A lamp or a module in an equipment; Optional 0 for the object's main lamp data.
CREATE TABLE LampData (LeoID INTEGER, Optional INTEGER, EquipmentID INTEGER, LampNodeID INTEGER, ModuleNodeID INTEGER);
CREATE TABLE Equipments (EquipmentID INTEGER PRIMARY KEY, NoLamps INTEGER, TotalLoad REAL);
CREATE TABLE Lamps (LampNodeID INTEGER PRIMARY KEY, Flux REAL, Power REAL, ColorTemperature TEXT);
CREATE TABLE Modules (ModuleNodeID INTEGER PRIMARY KEY, TotalLoad REAL);
CREATE TABLE ModuleChannels (ModuleNodeID INTEGER, LampNodeID INTEGER, EquipmentID INTEGER);
-- The search attributes that the datasheet reads (values in metres).
CREATE TABLE LS_Attribute (AttributeID INTEGER PRIMARY KEY, ReplicationID TEXT);
CREATE TABLE LS_AttributeValues (ArticleNodeID INTEGER, AttributeID INTEGER, SingleValue TEXT);
