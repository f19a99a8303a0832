/*
 * Plain data holder with four string properties and a list of Model.fsList records; no logic runs
 * here.
 */
namespace AgentManager.admin
{
    using System.Collections.Generic;

    public class XjFs
    {
        public string username { get; set; }

        public string myname { get; set; }

        public string winsum { get; set; }

        public string wintext { get; set; }

        public List<Model.fsList> fsli { get; set; }
    }
}
