/*
 * Static registry of item models, looked up by name or by index, plus the scene folders that hold
 * created levels and items. Models are added with AddModel, and Create resolves the two folders.
 * The list is static, so entries are shared and never removed here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.Basket {
    public class BkModelBk {
	
        static List<BkModelBase> m_LModel = new List<BkModelBase>();

        public static GameObject m_CreatedLevelDir;
        public static GameObject m_CreatedItemDir;

        public static void Create()
        {
            m_CreatedLevelDir = GameObject.Find("Basket/Created/Level");
            m_CreatedItemDir = GameObject.Find("Basket/Created/Item");
        }

        public static void AddModel (BkModelBase _Model)
        {
            m_LModel.Add(_Model);
        }
        public static BkModelBase GetModel (string _Name)
        {
            BkModelBase model = null;
            // Returns the first model with the given name, or null if none matches.
            for(int i = 0 ; i < m_LModel.Count ; i ++){if(m_LModel[i].m_ModelNameStr == _Name){model = m_LModel[i]; break;}}
            return model;
        }
        public static BkModelBase GetModel (int i)
        {
            BkModelBase model = null;
            // An index out of range returns null instead of throwing.
            if(i<m_LModel.Count && i >= 0){model=m_LModel[i];}
            return model;
        }
        public static int GetNbModel()	{ return m_LModel.Count;}
        public static int GetModelNumber (string _Name)
        {
            for(int i = 0 ; i < m_LModel.Count ; i ++){if(m_LModel[i].m_ModelNameStr == _Name){return i;}}
            // An unknown name also returns 0, the same as the first model.
            return 0;
        }

        public static List<string> GetLModelNames()
        {
            List<string> NameList = new List<string>(m_LModel.Count);
            for(int i = 0 ; i < m_LModel.Count ; i ++){NameList.Add(m_LModel[i].m_ModelNameStr);}
            return NameList;
        }
    }
}
