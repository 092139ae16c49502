// Stand-ins for the Animator Timeline plug-in types that src/AMIMeta.cs and src/AMITarget.cs name.
// Nothing in the game calls those interfaces, so the types are empty.
public class AnimatorMeta { }
public class AMTakeData { }
public class AMSequence { }
public class AMKey { }
public class AMTrack { }
