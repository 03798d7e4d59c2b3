namespace track.application.Dtos.Helpers
{
    /// <summary>The signed-in user's role, as the session holds it.</summary>
    public class RoleDetailsDto
    {
        /// <summary>The role sees data only (with OnlyShowToRolesOnlyIsDataDaysWithErrors, only days with errors).</summary>
        public bool OnlyIsDataBool { get; set; }
    }
}
