/*
 * Builds the party-organizing screen and saves what the player arranges on it. Start caches scene
 * objects, then after a 0.05 second delay runs setParty and setCircle. setParty creates one pawn
 * for each "common" or "Enemy" card in a grid under PartyStage. setCircle creates eight circles
 * under CircleStage and moves previously saved pawns onto them, so setParty must run first.
 * checkCircle writes the card numbers of occupied circles to the "organizedPartyPawn" save key,
 * and GoScene shows a loading object and loads another scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrganizeViewManager : MonoBehaviour
{


    private SaveData _saveData;
    /// <summary>
    /// Holds "standby" while input is accepted and "busy" after GoScene; OrganizeUIController reads
    /// it before acting on a press.
    /// </summary>
    public String _gameState;
    Common _common;
    private GameObject _UI;
    public string previousScene;

    public GameObject _loadingPrefab;
    public GameObject _pawnPrefab;
    public GameObject _circlePrefab;
    private int characterRandomMaxNumber;
    CardData _cardData;
    SkillData _skillData;
    private Transform _PartyStage;
    /// <summary>
    /// Parent of the eight circles, which setCircle names "0" to "7".
    /// </summary>
    private Transform _CircleStage;
    private Transform _3Dstage;
    private Transform _background;
    // Start is called before the first frame update
    void Start()
    {
        _3Dstage = GameObject.Find("3D").transform;

        _gameState = "standby";

        _UI = GameObject.Find("UI");
        _common = GameObject.Find("Common").GetComponent<Common>();
        _PartyStage = GameObject.Find("PartyStage").transform;
        _CircleStage = GameObject.Find("CircleStage").transform;

        _saveData = gameObject.GetComponent<SaveData>();

        _cardData = GameObject.Find("DataObject").GetComponent<CardData>();
        _skillData = GameObject.Find("DataObject").GetComponent<SkillData>();

        StartCoroutine("waitAndSetStart", 0.05f);
    }


    IEnumerator waitAndSetStart(float time)
    {
        yield return new WaitForSeconds(time);
        setParty();
        setCircle();
    }

    public void checkCircle()
    {

        // Only circles with circleOrganizedPawn set are collected, so empty slots leave no entry
        // in the saved list.
        List<Circle> _organizedCircles = new List<Circle>();
        List<string> _saveDataList = new List<string>();


        for (var i = 0; i < _CircleStage.childCount; i++)
        {
            Circle _c = _CircleStage.GetChild(i).GetComponent<Circle>();
            if (_c.circleOrganizedPawn != null)
            {

                print("_c.circleOrganizedPawn " + _c.circleOrganizedPawn);
                _organizedCircles.Add(_c);

            }
        }
        if (_organizedCircles.Count > 0)
        {
            // Sorts by slot name "0" to "7", the order setCircle restores saved entries in.
            _organizedCircles.Sort(delegate (Circle mca2, Circle mca1)
                { return int.Parse(mca2.name) - int.Parse(mca1.name); });
            for (var i = 0; i < _organizedCircles.Count; i++)
            {
                string saveCardNumber = _organizedCircles[i].circleOrganizedPawn._cardNumber.ToString();
                _saveDataList.Add(saveCardNumber);

            }

            // Each entry is the pawn's card number as text. When no circle is occupied, nothing is
            // written and any earlier save stays as it was.
            _saveData.makeSaveData("organizedPartyPawn", _saveDataList);
        }

    }

    public void GoScene(string _previousName)
    {
        // Set first, so another press during the load cannot start a second GoScene.
        _gameState = "busy";
        print("_previousName " + _previousName);
        _common.InstantObject(_loadingPrefab, _UI.transform, new Vector3(0, 0, -100));
        Application.LoadLevel(_previousName);
    }

    void setCircle()
    {
        // Lays out four circles per row. For i = 5, row is 1 and the position is (-0.41 + 1 *
        // 0.26, 1.1 - 0.35) = (-0.15, 0.75), with z fixed at -0.195.
        for (var i = 0; i < 8; i++)
        {
            int perRow = 4;
            int row = i / perRow;
            Vector3 p = new Vector3(-245 + i * 170, 517, 0);
            p = new Vector3(-0.41f + (i % perRow) * 0.26f, 1.1f - row * 0.35f, -0.195f);
            GameObject _c = _common.InstantObject(_circlePrefab, _CircleStage, p);
            // The slot index becomes the name, which checkCircle parses with int.Parse to sort.
            _c.name = i.ToString();
            _c.transform.localScale = new Vector3(0.25f, 0.01f, 0.25f);
        }

        string _loadDataByString = _saveData.loadDataByString("organizedPartyPawn", "0");
        if (_loadDataByString != null)
        {
            print("loadDataByString " + _loadDataByString);
            List<string> _savedList = new List<string>();
            _savedList = _saveData.decomposeLoadData(_loadDataByString);

            // Saved entry i goes to circle i, so saved pawns fill slots from "0" upward. For
            // example, a save holding two card numbers places them in circles "0" and "1". Every
            // entry must parse as an integer.
            for (var i = 0; i < _savedList.Count; i++)
            {
                int perRow = 4;
                int row = i / perRow;
                Vector3 p = new Vector3(130 + i * 170, -200, 0);
                // The pawn receives the same local coordinates that were computed for circle i.
                p = new Vector3(-0.41f + (i % perRow) * 0.26f, 1.1f - row * 0.35f, -0.195f);
                int targetPawnNumber = int.Parse(_savedList[i]);

                Circle _c = _CircleStage.GetChild(i).GetComponent<Circle>();
                for (var j = 0; j < _PartyStage.childCount; j++)
                {
                    PawnController _pc = _PartyStage.GetChild(j).GetComponent<PawnController>();
                    // Children without a PawnController are skipped. The pawn with the matching
                    // card number is moved and recorded as the circle's occupant.
                    if (_pc != null && _pc._cardNumber == targetPawnNumber)
                    {
                        _pc.transform.localPosition = p;
                        _c.circleOrganizedPawn = _pc;
                    }
                }
            }
        }



    }


    void setParty()
    {
        characterRandomMaxNumber = _cardData.GetCount();
        int pieceCount = 0;
        // Examines every card index from 0 to count - 1, and that index becomes the pawn's card
        // number.
        for (int t = 0; t < characterRandomMaxNumber; t++)
        {

            int randomNumber = UnityEngine.Random.Range(0, characterRandomMaxNumber);
            randomNumber = t;
            string _types = _cardData.GetGroupType(randomNumber);
            // Only "common" and "Enemy" cards become pieces; pieceCount counts placed pieces so the
            // grid has no gaps.
            if (_types == "common" || _types == "Enemy")
            {
                GameObject _charObject = Instantiate(_pawnPrefab);
                PawnController _pawn = _charObject.GetComponent<PawnController>();
                _pawn.isCharacter = false;
                _pawn._cardNumber = randomNumber;

              
                _pawn.Stamina = _cardData.GetHP(_pawn._cardNumber);

                int charGap = 90;
                int perRow = 6;
                int row = pieceCount / perRow;
                Vector3 p = new Vector3(100 + charGap * (pieceCount % 7), -400 + row * -130, -100);
                p = new Vector3(0, 0, 0);
                // Places six pieces per row, 0.19 apart. For pieceCount 7, row is 1 and the
                // position is (-0.48 + 0.19, 0.60 - 0.35) = (-0.29, 0.25), with z -0.2; the same
                // value is kept in defaultLocalPosition.
                p = new Vector3(-0.48f + (pieceCount % perRow) * 0.19f, 0.60f - row * 0.35f, -0.2f);
                _pawn.defaultLocalPosition = p;
                _charObject.transform.parent = _PartyStage;
                _charObject.transform.localPosition = p;
                float factorScale = 0.6f;
                _charObject.transform.localScale = new Vector3(factorScale, factorScale, factorScale);
                _charObject.name = _cardData.GetName(_pawn._cardNumber);
                Transform _charScale = _charObject.transform.Find("piece/character");


                Rigidbody _charRigidbody = _charObject.GetComponent<Rigidbody>();
                // With gravity off and the body kinematic, physics does not move the pieces from
                // their grid positions.
                _charRigidbody.useGravity = false;
                _charRigidbody.isKinematic = true;

                pieceCount++;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
