/*
 * Wraps Easy Save 3 calls for saving and loading ints, floats, bools, strings and comma-joined
 * string lists. Lists are stored as a single string, for example ["a","b","c"] becomes "a,b,c",
 * and decomposeLoadData splits that string back on commas. The load methods return the caller's
 * default when a key is absent.
 */
using System.Collections.Generic;
using UnityEngine;
public class SaveData : MonoBehaviour {
	ES3Settings _settings;
	// Use this for initialization
	void Start () {
		
	}
	public void TestSave(){
		ES3.Save<int>("IntKey", 100);
		int MyFirstVariable = ES3.Load<int>("IntKey");
		print("num " + MyFirstVariable);
	}

	public void makeSaveData(string _name, List<string> _list){
		string _saveStr = "";
		
		// Only the last element skips the comma, so there is no trailing separator. An empty list
		// saves as "".
		for(var i = 0; i < _list.Count; i++) {
			if(i == _list.Count - 1){
				_saveStr += _list[i];
			}else{
				_saveStr += _list[i] + ",";
			}
			
			
		}
		print("saveData " + _saveStr);
		
		ES3.Save<string>(_name, _saveStr);
		saveData(_name,_saveStr);
	}
	public string makeSaveDataOnly(List<string> _list){
		string _saveStr = "";
		
		for(var i = 0; i < _list.Count; i++) {
			if(i == _list.Count - 1){
				_saveStr += _list[i];
			}else{
				_saveStr += _list[i] + ",";
			}
			
			
		}
		return _saveStr;
	}
	public string makeSaveDataOnlyByInt(List<int> _list){
		string _saveStr = "";
		
		for(var i = 0; i < _list.Count; i++) {
			if(i == _list.Count - 1){
				_saveStr += _list[i].ToString();
			}else{
				_saveStr += _list[i].ToString() + ",";
			}
		}
		return _saveStr;
	}
	public List<string> decomposeLoadData(string _str){
		string[] _decomposeStr;
		List <string> _decomposeList = new List<string>();
		// An element that itself contains a comma comes back as two elements. An empty string
		// splits into a list with one empty entry.
		_decomposeStr = _str.Split(',');
		for (var i=0; i<_decomposeStr.Length; i++) {
			_decomposeList.Add(_decomposeStr[i]);
		}
		return _decomposeList;
	}
	public void saveData(string _name, string _str){
		ES3.Save<string>(_name, _str);
	}
	public void saveData(string _name, bool isBool){
		ES3.Save<bool>(_name, isBool);
	}
	public void saveDataInt(string _name, int _int){
		ES3.Save<int>(_name, _int);
	}
	public void saveDataFloat(string _name, float _float){
		ES3.Save<float>(_name, _float);
	}
	public float loadDataFloat(string _name, float _defaultValue){
		return ES3.Load<float>(_name,_defaultValue);
	}
	public int loadDataInt(string _name, int _defaultValue){
		int data = ES3.Load<int>(_name,_defaultValue);
		// The message prints on any 0, whether it came from the default or from a stored zero.
		if(data == 0){
			print("no key name");
		}
		return data;
	}
	public string loadDataByString(string _name, string _defaultValue){
		return ES3.Load<string>(_name,_defaultValue);
	}
	public List<string> loadData(string _name){
		// Passing null as the default lets a missing key be told apart, and a missing key returns
		// an empty list rather than null.
		string _str = loadDataByString(_name,null);
		if(_str == null){
			return new List<string>();
		}
		return decomposeLoadData(_str);
	}
	public bool loadDataBool(string _name){
		return ES3.Load<bool>(_name,false);
	}
	public bool loadDataBool2(string _name, bool _defaultValue){
		return ES3.Load<bool>(_name,_defaultValue);
	}
	public void DeleteAllData(){
		// Deleting the file removes every key stored in it, not only one.
		ES3.DeleteFile("SaveFile.es3");
	}
	public void deleteKeyName(string keyName){
		ES3.DeleteKey(keyName);
	}
	public void OnSave(){
		print("---S A V E D---");
	}
	/// <summary>
	/// Unity calls this when the application quits. Here it only logs.
	/// </summary>
	public void OnApplicationQuit() {
		print("---S A V E D---QUIT");
	}
	// Update is called once per frame
	void Update () {
		
	}
}
