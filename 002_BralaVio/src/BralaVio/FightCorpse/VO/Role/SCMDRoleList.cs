namespace BralaVio.FightCorpse.VO.Role
{
    // a role of the account, as the create-role reply (SCMD10003) gives it
    public class SCMDRoleList
    {
        public int a_roleId;
        public int b_status;
        public int c0_realm;
        public int c1_Career;
        public int d_sex;
        public int e_level;
        public string f_name = string.Empty;
    }
}
