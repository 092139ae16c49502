/*
 * Declares read-write access to an AnimatorMeta and a data-holding GameObject.
 */
using UnityEngine;

public interface AMIMeta{
	AnimatorMeta meta{get;set;}

	GameObject dataHolder{get;set;}
}
