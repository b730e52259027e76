using System.Collections;
using UnityEngine;

public partial class RockManager : MonoBehaviour
{
	public void backToMenu(){
	}
	public void backToMenu3(){
	}
	public void coinGenerateSet(Vector3 pos){
	}
	public void coinIn(){
	}
	public void coinOut(){
	}
	public void speedIn(){
	}
	public void speedOut(){
	}
	public void popCoinUI(int _count, bool isShow){
	}
	public void useCoin(int _price){
	}
	public void menuButtonOff(){
	}
	public void titleClose(){
	}
	public void closeTitle(){
	}
	public void setGameState(){
	}
	public void animationMiddle(){
	}
	public void debugCoinGain(){
	}
	public void deleteResumeBattlePrefs(){
	}
	IEnumerator openTitle0(float time){
		yield return new WaitForSeconds(time);
	}
	public void setLanguage(string _lan){
	}
	public void card3DClear(){
	}
	public void enemyPawnGenerate(){
	}
	public void allyPawnGenerate(){
	}
	public void attackEnemy(){
	}
}
