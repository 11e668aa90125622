/*
 * Advances its step procedure one content per ToNext call, finishing each content's play at once
 * rather than waiting for it; Skip is not supported.
 */
using System.Linq;
using System;
namespace Bravonex.Scenario{
	class IterativeStepPlay<Type>:NonStepPlay<Type> where Type:class,IContent{
		public IterativeStepPlay(IStepProcedure<Type> step):base(step){}
		protected override Bravonex.Helper.ActionBehaviour GetPlay(){
			return this.step.GetPlay(false);
		}
		public override void Skip(){
			throw new InvalidOperationException();
		}
		public void ToNext(){
			if(this.Freezed || interrupted) return;
			if(this.step.Index < this.step.Count){
				if(this.play==null) this.AssignPlayAndSetCallback();
				if(this.play!=null){
					// play is checked again after Update because Update may clear it.
					this.play.Update();//ローカル値設定用
					if(this.play!=null) this.play.Skip();
				}
				proceeded=true;
			}
			CheckIfAllContentsCalled();
		}
	}
}
