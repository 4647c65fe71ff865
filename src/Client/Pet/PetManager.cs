/*
 * Creates pets, tracks them by id and loads their models. CreateNewPet builds a Pet, whose
 * constructor calls back into LoadPet, stores it under its id and marks the list stale. Update
 * rebuilds the list from the dictionary only when it is marked stale, then updates every pet.
 * LoadPet looks up the pet data, formats the model path, instantiates the prefab under the pets
 * root with a reset local transform and attaches a PetBehaviour.
 */
using Client.Player;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Common;
using Game;
using Utility.Export;
using Game.Data;

namespace Client.Pet
{
    class PetManager : Singleton<PetManager>
    {
        bool petListNeedUpdate = true;
        List<Pet> listAllPet = new List<Pet>();
        Dictionary<uint, Pet> dicAllPet = new Dictionary<uint, Pet>();
        string strPetModelPath = "Model/Pet/{0}";
        uint allocPetId = 1; // UID, petid分配器
        private IXLog m_log = XLog.GetLog<PetManager>();
        public Pet CreateNewPet ( uint id, int typeID)
        {
            Pet newPet = new Pet(id, typeID);
            // A repeated id makes Add throw, even though the Pet and its model have already been
            // created.
            dicAllPet .Add( id, newPet);
            petListNeedUpdate = true;

            return newPet;
        }

        public PetBehaviour LoadPet(int typeID)
        {
            DataPet dataPet = DataPetManager.Instance.GetDataById(typeID);

            if (null == dataPet)
            {
                return null;
            }

            string strResourcePath = string.Format(strPetModelPath, dataPet.ModelFile);

            GameObject itemPrefab = Resources.Load(strResourcePath) as GameObject;

            if (null == itemPrefab)
            {
                m_log.Error(string.Format("null == itemPrefab:{0}", strResourcePath));
            }

            GameObject itemGameObject = Object.Instantiate(itemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            Transform itemTransform = itemGameObject.transform;

			itemTransform.parent = GameBehaviour.Instance.PetsRoot;
            itemTransform.localPosition = Vector3.zero;
            itemTransform.localScale = Vector3.one;
            itemTransform.localEulerAngles = Vector3.zero;

            return itemGameObject.AddComponent<PetBehaviour>();
        }

        public void Update()
        {
            if (petListNeedUpdate)
            {
                petListNeedUpdate = false;
                // The list is a snapshot, so pets created during iteration only appear after the
                // next rebuild.
                listAllPet = dicAllPet.Values.ToList();
            }

            for (int i = 0; i < listAllPet.Count; ++i)
            {
                listAllPet[i].Update();
            }
        }
    }
}
