using System.Collections.Generic;

namespace jallaza.project.jyq.Models
{
    /// <summary>
    /// Ids waiting for upload: altered lines, deleted lines and the completions sent for each id.
    /// Fields rather than properties, because dicComplete is passed by ref.
    /// </summary>
    public class CIdsUpdate
    {
        public List<string> listAlterIds = new List<string>();
        public List<string> listDelIds = new List<string>();
        public Dictionary<string, List<CUCompleteItem>> dicComplete = new Dictionary<string, List<CUCompleteItem>>();
    }
}
