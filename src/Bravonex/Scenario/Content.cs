/*
 * Wraps a parsed scenario content with a step that is created lazily, and gives steps a common
 * base class. OnStep builds the step once from the record state, and OnAwake, OnForward and
 * OnBackward throw if it is missing. Every failure is logged with the content id and then
 * rethrown. StepContentBase counts forwards so that each backward undoes an earlier forward.
 */
using System;
using UnityEngine;
using Bravonex.XML.Scenario;
using Bravonex.Helper;
namespace Bravonex.Scenario{
	public class ContentBase<Type>:IContent,IContent<Type> where Type:XContent{
		private IStepContent step;
		private Type xcontent;
		public ContentBase(Type xcontent){this.xcontent=xcontent;}
		public XContent Content{get{return this.xcontent;}}
		public Type XContent{get{return this.xcontent;}}
		public int ContentId{get{return this.xcontent.ContentId;}}
		public virtual bool IsWord{get{return false;}}
		public IStepContent Step{get{return this.step;}protected set{this.step=value;}}
		public ActionBehaviour OnAwake(){try{
			if(this.Step==null) throw new Exception("Not Initialized step");
			this.xcontent.NotifyMe();
			return this.step.CreatePlay();
		}catch{
			Debug.LogError(ErrorMessage());
			throw;
		}
		}
		public virtual void OnStep(Record.State state){try{
			// Keeps the first step it builds; later calls with a different state do not rebuild
			// it.
			if(this.step==null) this.step=this.xcontent.CreateStep(state);
		}catch{
			Debug.LogError(ErrorMessage());
			throw;
		}

		}
		public void OnForward(){try{
			if(this.Step==null) throw new Exception("Not Initialized step");
			this.step.ForwardWrapper();
		}catch{
			Debug.LogError(ErrorMessage());
			throw;
		}
		}
		public void OnBackward(){try{
			if(this.Step==null) throw new Exception("Not Initialized step");
			this.step.BackwardWrapper();
		}catch{
			Debug.LogError(ErrorMessage());
			throw;
		}
		}
		public string ErrorMessage(){
			return "contentID:"+this.ContentId+"/"+this.xcontent.ErrorMessage();
		}
	}
	public abstract class StepContentBase
	{
		private int forwardCount;
		public virtual Record.Point LinkTo{get{return null;}}
		public virtual bool Locked{get{return false;}}
		public virtual BacklogManager.MyItem BacklogItem{get{return null;}}
		public virtual string Speaker{get{return null;}}
		public virtual string Text{get{return null;}}
		public StepContentBase()
		{
			forwardCount=0;
		}
		/// <summary>
		/// Each forward allows one backward.
		/// </summary>
		public bool ForwardWrapper(){
			forwardCount++;
			return this.Forward();
		}
		public bool BackwardWrapper(){
			// Throws when backwards would outnumber forwards.
			if(forwardCount<=0) throw new Exception();
			forwardCount--;
			return this.Backward();
		}
		public abstract ActionBehaviour CreatePlay();
		public abstract bool Forward();
		public abstract bool Backward();
		/// <summary>
		/// Default for text-aware callers: the single play in a list, or an empty list when
		/// CreatePlay returns null.
		/// </summary>
		public virtual System.Collections.Generic.IEnumerable<ActionBehaviour> CreatePlay(ITextContainer controller, WordParams param){
			var list=new System.Collections.Generic.List<ActionBehaviour>();
			var play=this.CreatePlay();
			if(play!=null) list.Add(play);
			return list;
		}
	}
}
