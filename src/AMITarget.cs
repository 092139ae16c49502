/*
 * Describes an animation target: scale, root and holder transforms, a take list, a path-keyed
 * Transform cache, sequence callbacks, and upkeep of takes and missing targets.
 */
using UnityEngine;
using System.Collections.Generic;

public interface AMITarget{
	float animScale{
		get;
	}
	
	Transform root{
		get;
	}
		
	Transform holder{
		get;
	}
	
	List<AMTakeData> takes{
		get;
	}

	bool isMeta{
		get;
	}

	/// <summary>
	/// GetCache reads the entries that SetCache stores under the same path string.
	/// </summary>
	Transform GetCache(string path);
	
	void SetCache(string path,Transform obj);
	
	void SequenceComplete(AMSequence seq);
	
	void SequenceTrigger(AMSequence seq, AMKey key, AMTriggerData trigDat);
	
	string[] GetMissingTargets();
	
	void MaintainTargetCache(AMTrack track);
	
	void MaintainTakes();
	
	void GenerateMissingTargets(string[] missingPaths);
}
