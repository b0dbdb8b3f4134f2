/*
 * A value type that names a project, its version, a link kind and a numeric target, and converts
 * to and from JSON text. ToJSON stamps a "Version" marker, and IsValid accepts only input that
 * carries it. When the marker is missing, FromJSON and FromString return a default link instead of
 * reading fields. Enums travel as their names and are parsed back with EnumHelper.StringToEnum.
 */
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;

namespace Quamelor.ArchStructureDALMERA
{
	/// <summary>
	/// Data structure containing informations to create a link to project within an Archstructure microsite.
	/// </summary>
	public struct ProjectLink
	{
		public Id<ProjectId>       ProjectId;
		public ProjectVersionType ProjectVersion;
		public ProjectLinkType    LinkType;
		public long               LinkTarget;




        public ProjectLink( Id<ProjectId>       projectId,
                            ProjectVersionType projectVersion,
                            ProjectLinkType    linkType,
                            long               linkTarget )
        {
	        ProjectId = projectId;
			ProjectVersion = projectVersion;
            LinkType = linkType;
            LinkTarget = linkTarget;
        }


        /// <summary>
        /// The text form is the JSON string, so FromString(link.ToString()) restores the fields.
        /// </summary>
        public string ToString()
        {
            return ToJSON().ToString();
        }


        /// <summary>
        /// The text is parsed first and then checked for the marker; FromString parses the same
        /// way.
        /// </summary>
        public static bool IsValid( string value )
        {
            return IsValid( JSONNode.Parse( value ) );
        }

        public static ProjectLink FromString( string value )
        {
            return FromJSON( JSONNode.Parse( value ) );
        }

        public JSONNode ToJSON()
		{
			JSONNode jsonData = JSONNode.Empty();

			jsonData[ "Version" ] = "ProjectLink";
            jsonData[ "LinkType" ] = LinkType.ToString();
            // LinkTarget is written as a float and read back with AsLong in FromJSON.
            jsonData[ "LinkTarget" ] = ( float ) LinkTarget;
            // ProjectId is written as text but read back with AsLong, so the round trip relies on
            // the id printing as digits.
            jsonData[ "ProjectId" ] = ProjectId.ToString();
            jsonData[ "ProjectVersion" ] = ProjectVersion.ToString();

			return jsonData;
		}

        public static bool IsValid( JSONNode value )
        {
	        // Null or empty input is rejected before the marker is read.
	        if ( JSONNode.IsNullOrEmpty( value ) )
		        return false;

	        if ( value[ "Version" ] != "ProjectLink" )
		        return false;

	        return true;
        }
        public static ProjectLink FromJSON( JSONNode value )
        {
	        // This is the zero-filled struct that callers get for invalid input: LinkType None,
	        // ProjectVersion None and LinkTarget 0.
	        ProjectLink link = new ProjectLink();

	        if ( !IsValid( value ) )
		        return link;

	        link.LinkType = EnumHelper.StringToEnum<ProjectLinkType>( ( string ) value[ "LinkType" ] );
	        link.LinkTarget = value[ "LinkTarget" ].AsLong;
	        link.ProjectId = new Id<ProjectId>( value[ "ProjectId" ].AsLong );
	        link.ProjectVersion = EnumHelper.StringToEnum<ProjectVersionType>( value[ "ProjectVersion" ] );

	        return link;
        }
    }
}
