using System;
using System.Collections.Generic;

namespace jallaza.project.jyq.Models
{
    /// <summary>
    /// The personal notes: tags with their lines, the sync version and the ids waiting for upload.
    /// </summary>
    public class ModelMain
    {
        public enum eCacheLevelMem
        {
            mem
        }

        public List<ModelTagAndData> data = new List<ModelTagAndData>();
        public string version = CRetMain.defaultVersion();
        public bool bTagAlter;
        public List<string> listAlterIds = new List<string>();
        public List<string> listDelIds = new List<string>();
        public List<string> listDelClassifyIds = new List<string>();
        /// <summary>
        /// Ids and completions taken for the upload in progress.
        /// </summary>
        public CIdsUpdate cIdsUpdate = new CIdsUpdate();
        /// <summary>
        /// Completions of deleted lines, sent once with the delete (CMainUParamContent.createDel).
        /// </summary>
        public Dictionary<string, List<CUCompleteItem>> dicCompleteOfDelLine = new Dictionary<string, List<CUCompleteItem>>();

        public static ModelMain getDataFromFile(int bLogin)
        {
            throw new NotImplementedException();
        }
        public CRetData<CRetMain> getDataFromServ(int nType)
        {
            throw new NotImplementedException();
        }
        public void combinServ(CRetData<CRetMain> netData)
        {
            throw new NotImplementedException();
        }
        public void update()
        {
            throw new NotImplementedException();
        }
        public void updateSync(bool bThread)
        {
            throw new NotImplementedException();
        }
        public void Upload()
        {
            throw new NotImplementedException();
        }

        public List<ModelTag> getTags()
        {
            return data.ConvertAll(m => m.tag);
        }
        /// <summary>
        /// Tags by id; a repeated id keeps the first tag.
        /// </summary>
        public Dictionary<string, ModelTag> getTagsDic()
        {
            var dicR = new Dictionary<string, ModelTag>();
            foreach (var m in data)
            {
                if (!dicR.ContainsKey(m.tag.id))
                {
                    dicR.Add(m.tag.id, m.tag);
                }
            }
            return dicR;
        }
        public void clearSel()
        {
            data.ForEach(m => m.tag.select = false);
        }

        public void setAllAltered()
        {
            throw new NotImplementedException();
        }
        public void setDataToFile(int nLevel)
        {
            throw new NotImplementedException();
        }
        public void setDataToFile(eCacheLevelMem level)
        {
            throw new NotImplementedException();
        }
        public void setMemToFile()
        {
            throw new NotImplementedException();
        }
        public void saveDataToFile()
        {
            throw new NotImplementedException();
        }
        public void saveFileAndServ()
        {
            throw new NotImplementedException();
        }
        public void setDataToServLock()
        {
            throw new NotImplementedException();
        }
    }
}
