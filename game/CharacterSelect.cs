/*
 * Keeps track of which of six characters the player has bought and which one is selected, and
 * drives the shop's buy and select buttons from that state. Ownership is stored as a JSON array of
 * booleans in CharacterData.dat under the persistent data path, while trophies and the selected
 * index live in PlayerPrefs. Start syncs the buttons from the file, buyCharacter spends trophies
 * and rewrites the file, and player() returns the model at the selected index. readCharacterData
 * and writeCharacterData convert between the file's bool array and the BitArray in CharacterData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;
using Newtonsoft.Json;

public class CharacterSelect : MonoBehaviour
{
    [System.Serializable]
    public class Character
    {
        public GameObject model;
        public int price;
        public GameObject buyButton;
        public GameObject selectButton;
    }

    [System.Serializable]
    class CharacterData
    {
        /// <summary>
        /// Six bits, one per character index; a fresh instance starts with every bit false.
        /// </summary>
        public System.Collections.BitArray ismodelBought = new System.Collections.BitArray(6);
    }
         
    public static CharacterSelect charSelect;
    GameObject characterModel;
    public Text characterTrophies;

    // Change the size of list to include more characters//
    public List<Character> playerCharacter = new List<Character>();
    // Start is called before the first frame update
    void Start()
    {
        if (charSelect == null)
        {
            charSelect = this;
        }

        else
        {
            Destroy(this.gameObject);
        }

        if (File.Exists(Application.persistentDataPath + "/CharacterData.dat"))
        {
            CharacterData data = readCharacterData();
            // Reads indexes 0 to 5, so playerCharacter needs at least six entries.
            for (int i = 0; i < 6; i++)
            {
                if (data.ismodelBought[i] == true)
                {
                    playerCharacter[i].buyButton.SetActive(false);
                    playerCharacter[i].selectButton.SetActive(true);
                }

                else
                {
                    playerCharacter[i].buyButton.SetActive(true);
                    playerCharacter[i].selectButton.SetActive(false);
                }
            }
                
        }
        
        else
        {
            // player() indexes playerCharacter with this value, so with no save file it reads the
            // seventh entry.
            PlayerPrefs.SetInt("selectedCharacter", 6);
        }

    }

    public void buyCharacter(int modelIndex)
    {
        // Nothing happens when trophies are short; e.g. price 50 with 40 trophies leaves all state
        // unchanged.
        if (playerCharacter[modelIndex].price <= PlayerPrefs.GetInt("Trophies"))
        {
            if (File.Exists(Application.persistentDataPath + "/CharacterData.dat"))
            {
                Debug.Log("character bought");
                //Opening File If Exists
                CharacterData data = readCharacterData();
                data.ismodelBought[modelIndex] = true;

                // Saving//
                writeCharacterData(data);
            }
            //Creates File If Not Found And Sets Bit To True//
            else
            {
                // Starting from all-false bits means only this index is marked bought.
                CharacterData data = new CharacterData();
                data.ismodelBought[modelIndex] = true;
                writeCharacterData(data);
            }
            //Setting Buy Button To Be Disabled And Select Button To Be Enabled//
            playerCharacter[modelIndex].buyButton.SetActive(false);
            playerCharacter[modelIndex].selectButton.SetActive(true);

            //Removing Trophies And Then Updating Trophy Count//
            PlayerPrefs.SetInt("Trophies", PlayerPrefs.GetInt("Trophies") - playerCharacter[modelIndex].price);
            // e.g. 120 trophies and price 50 leave 70, which is what this shows.
            characterTrophies.text = PlayerPrefs.GetInt("Trophies").ToString();
        }
    }

    public GameObject player()
    {
        Debug.Log("Model select method called");

        // Uses whatever index selectCharacter or Start last stored; a missing key reads as 0.
        characterModel = playerCharacter[PlayerPrefs.GetInt("selectedCharacter")].model;
        Debug.Log(characterModel.name);
        return characterModel;
    }

    public void selectCharacter(int modelIndex)
    {
        PlayerPrefs.SetInt("selectedCharacter", modelIndex);
        Debug.Log(PlayerPrefs.GetInt("selectedCharacter").ToString());
    }    

    CharacterData readCharacterData()
    {
        CharacterData data = new CharacterData();
        bool[] bought = null;
        try
        {
            // Only JSON errors are caught; errors reading the file itself reach the caller.
            bought = JsonConvert.DeserializeObject<bool[]>(File.ReadAllText(Application.persistentDataPath + "/CharacterData.dat"));
        }
        catch (JsonException)
        {
            bought = null;
        }

        if (bought != null)
        {
            // Copies the shorter of the two lengths: a longer array is cut at six, a shorter one
            // leaves the remaining bits false, and a null result (bad JSON or a literal null)
            // leaves all false.
            for (int i = 0; i < bought.Length && i < data.ismodelBought.Length; i++)
            {
                data.ismodelBought[i] = bought[i];
            }
        }
        return data;
    }

    void writeCharacterData(CharacterData data)
    {
        // Produces a six-element array such as [false,true,false,false,false,false], the format
        // readCharacterData expects.
        bool[] bought = new bool[data.ismodelBought.Length];
        data.ismodelBought.CopyTo(bought, 0);
        File.WriteAllText(Application.persistentDataPath + "/CharacterData.dat", JsonConvert.SerializeObject(bought));
    }
}
