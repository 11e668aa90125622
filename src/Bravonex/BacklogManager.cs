/*
 * Builds a paged backlog over a history of scenario records: one current part for the newest
 * script node, a backward part for each earlier node, and forward parts that preview what lies
 * past the current point. Each part replays a script step procedure to collect backlog items.
 * SetItems wires each item's load delegate to snapshot a past state and its jump delegate to cut
 * the record history back to that point. Backward parts load lazily and recursively, because a
 * node that is not first in its scenario starts from the terminal state of the node before it;
 * loaded parts are cached by index. Forward parts chain through Goto contents and append new
 * records to the shared scenario list as they go.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Bravonex.Record;
using Bravonex.Scenario;
using Bravonex.XML.Scenario;
using System;
using Bravonex.Class;
using Bravonex.Helper;
using Script=Bravonex.Record.Script;

namespace Bravonex
{
	public class BacklogManager
	{
		public interface Item//logのスクリプトのbase
		{
			string Scenario{get;}
			int ContentId{get;}
			int Word{get;}
			string Text{get;}
			string Speaker{get;}
			void Speak();
			void Load(Action<RenderTexture> onFinish);
			void Jump(Action onFinish);
		}
		public interface MyItem:Item//BacklogManager.csで中身を定義できるitem
		{
			Action speak{set;}
			Action<Action<RenderTexture>> load{set;}
			Action<Action> jump{set;}
		}
		/// <summary>
		/// Holds plain data set directly, and forwards Speak, Load and Jump to delegates that
		/// SetItems assigns after a content step produces the item.
		/// </summary>
		public class StandardItem:MyItem
		{
			private Action _speak;
			private Action<Action<RenderTexture>> _load;
			private Action<Action> _jump;
			public string Scenario {get;set;}
			public int ContentId{get;set;}
			public int Word{get;set;}
			public string Text{get;set;}
			public string Speaker{get;set;}
			public void Speak(){_speak.Call();}
			public void Load(Action<RenderTexture> onFinish){_load.Call(onFinish);}
			public void Jump(Action onFinish){_jump.Call(onFinish);}
			public Action speak {set{_speak=value;}}
			public Action<Action<RenderTexture>> load{set{_load=value;}}
			public Action<Action> jump {set{_jump=value;}}
		}
		public interface ILog//logのbase
		{
			IEnumerable<Item> Items{get;}
			Item Item(int index);
			int Count {get;}
		}
		public interface IForwardLog:ILog
		{
			bool HasNext{get;}
			void LoadNext(Action<IForwardLog> onFinish);
		}
		public interface IBackwardLog:ILog
		{
			bool HasPrev{get;}
			void LoadPrev(Action<IBackwardLog> onFinish);
		}
		/// <summary>
		/// The current part extends both ways; CurrentIndex is the item matching the content the
		/// script is at now.
		/// </summary>
		public interface ICurrentLog:IForwardLog,IBackwardLog
		{
			int CurrentIndex{get;}
		}
		/// <summary>
		/// Shared state of one part: the script record it replays, its partIndex in the whole
		/// history (0 is the oldest node, the current part has backwardCount), and the items
		/// collected from it.
		/// </summary>
		public class LogBase
		{
			protected BacklogManager backlog;
			private int partIndex;
			private string scenarioId;
			private Script script;
			private ConstantValueTable table;
			protected List<Item> items;
			protected int PartIndex{get{return partIndex;}}
			protected string ScenarioId{get{return scenarioId;}}
			protected Script Script{get{return script;}}
			protected ConstantValueTable Table{get{return table;}}
			public LogBase(BacklogManager backlog, int partIndex, string scenarioId, Script script, ConstantValueTable table){
				this.backlog=backlog;
				this.partIndex=partIndex;
				this.scenarioId=scenarioId;
				this.script=script;
				this.table=table;
				items=new List<Item>();
			}
			/// <summary>
			/// Builds a procedure from the given state with every content pushed and marks it
			/// complete, so it waits for no more contents.
			/// </summary>
			protected StepProcedure<IContent> CreateStepProcedure(List<IContent> contents, State state){
				var step=new StepProcedure<IContent>(state);
				foreach(var content in contents) step.Push(content);
				step.IsCompleted=true;
				return step;
			}
			/// <summary>
			/// Turns contents into backlog items and drops contents whose step offers none. The
			/// position i in the sequence passed in is used as the step index when an item loads;
			/// both callers pass a Take prefix of BackwardList. Each content must already have its
			/// Step created.
			/// </summary>
			protected void SetItems(IEnumerable<IContent> _contents){
				var contents=_contents.Select((content,i)=>{
					var item=content.Step.BacklogItem;
					if(item!=null){
						var index=i;
						// Moves the shared step procedure to this content, loads its sounds and
						// snapshots the resulting state into a render texture for onFinish; the
						// step stays at that index afterwards.
						item.load=onFinish=>{
							this.Script.Step.StepTo(index);
							this.backlog.novel.SoundPlayer.Load(this.Script.Step.State.Sounds);
							this.backlog.novel.SnapState(this.Script.Step.State, this.table, onFinish);
						};
						// Cuts the record history back to this part and restarts at the content's
						// id.
						item.jump=onFinish=>this.backlog.JumpTo(partIndex, content.ContentId, onFinish);
					}
					return item;
				});
				// ToList runs the lazy Select once here, so each item's delegates are wired once.
				this.items=contents.Where(item=>item!=null).Cast<Item>().ToList();
			}
			public bool IsLoaded{
				get{ return items!=null; }
			}
			public IEnumerable<Item> Items{ get{return items;} }
			public Item Item(int index){ return items[index]; }
			public int Count{ get{return items.Count;} }
		}
		/// <summary>
		/// Previews contents forward from the script's current step. Only the newest forward part
		/// holds addRecord and addToContainer; LoadNext hands them to the part it creates and
		/// clears its own.
		/// </summary>
		public class _ForwardLog:LogBase,IForwardLog
		{
			private IContent terminal;
			private State terminalState;
			private int terminalIndex;
			private XML.Scenario.Script nextScenarioScript;
			private Callback<IForwardLog> callback;
			private Action<_ForwardLog> addToContainer;
			private Func<Point,Save,Script> addRecord;
			public _ForwardLog(BacklogManager backlog, int partIndex, string scenarioId, Script script, ConstantValueTable table):
			base(backlog, partIndex, scenarioId, script, table)
			{
				this.callback=new Callback<IForwardLog>();
			}
			public bool HasNext{get{return true;}}
			public Action<_ForwardLog> AddToContainer{set{addToContainer=value;}}
			public Func<Point,Save,Script> AddRecord{set{addRecord=value;}}
			/// <summary>
			/// Finds where forward play would stop without player input and collects items up to
			/// there. It runs once, because terminal is set on the first call. The step is walked
			/// forward and then put back at contentIndex, so the caller's position is unchanged.
			/// </summary>
			public void Load(){
				if(terminal!=null) return;
				var contentIndex=this.Script.Step.Index;
				// Walks past ordinary contents, stops at a Select, and stops at a Goto whose
				// condition evaluates true; a Goto without a step first gets one built from the
				// state reached so far, so its condition can be evaluated.
				this.Script.Step.StepForwardIf(content=>{
					if(content==null) return true;
					else if(content is IContent<XML.Scenario.Select>) return false;
					else if(content is IContent<XML.Scenario.Goto>){
						var gotoContent=content as IContent<XML.Scenario.Goto>;
						if(content.Step==null) gotoContent.OnStep(this.Script.Step.State);
						return !(gotoContent.Step as XML.Scenario.Goto.StepContent).Eval();
					}
					else return true;
				});
				terminal=this.Script.Step.Item();
				// At a Goto, also steps past every content whose id is not above the Goto's, so
				// terminalState is taken after them.
				if(terminal!=null && (terminal is IContent<XML.Scenario.Goto>)) this.Script.Step.StepForwardIf(content=>content.ContentId<=terminal.ContentId);
				terminalState=this.Script.Step.State.Clone();
				terminalIndex=this.Script.Step.Index;
				this.Script.Step.StepTo(contentIndex);
				this.SetItems(this.Script.Step.BackwardList.Take(terminalIndex));
			}
			/// <summary>
			/// Queues onFinish, then starts at most one load of the next part: while
			/// nextScenarioScript is set, a later call only adds its callback. For a Goto terminal
			/// it records the jump as the current script's terminal, appends a record for the
			/// target script, and builds a part with partIndex+1 that starts at content 0 from the
			/// saved terminal state.
			/// </summary>
			public void LoadNext(Action<IForwardLog> onFinish){
				this.callback.AddAction(onFinish);
				if(nextScenarioScript!=null) return;
				if(terminal!=null && terminal is IContent<XML.Scenario.Goto>){
					var gotoContent=(terminal as IContent<XML.Scenario.Goto>);
					nextScenarioScript=Table.FindScenarioScript(gotoContent.XContent.ScriptId, this.backlog.novel);
					var current=new Point(ScenarioId, Script.Id, gotoContent.ContentId);
					var next=new Point(nextScenarioScript.Scenario.Id, nextScenarioScript.Id, 0);
					var save=new Save(next, terminalState);
					var script=addRecord.Invoke(current,save);
					var nextLog=new _ForwardLog(this.backlog, PartIndex+1, nextScenarioScript.Scenario.Id, script, nextScenarioScript.Table);
					nextLog.AddRecord=this.addRecord;
					nextLog.AddToContainer=addToContainer;
					addToContainer.Call(nextLog);
					// Clearing these leaves the new part as the only one that can append records
					// and parts.
					this.addRecord=null;
					this.addToContainer=null;
					script.Step=nextScenarioScript.Create(terminalState);
					// The next part collects its items only after the target script has loaded,
					// and the queued callbacks then receive it.
					nextScenarioScript.Load(0, ()=>{
						nextLog.Load();
						this.callback.Call(nextLog);
					});
				}
				else{
				}
			}
		}
		/// <summary>
		/// Part for the newest script node; it uses the manager's table and loads itself at once.
		/// </summary>
		public class _CurrentLog:_ForwardLog,ICurrentLog
		{
			private int currentIndex;
			private bool hasPrev;
			private Action<Action<_BackwardLog>> _loadPrev;
			public _CurrentLog(BacklogManager backlog, int partIndex, string scenarioId, Script script):
			base(backlog, partIndex, scenarioId, script, backlog.table)
			{
			this.Load();
			var contentId=script.Step.Item().ContentId;
			// currentIndex is the last item whose ContentId is at or before the step's present
			// content, or -1 if there is none.
			this.currentIndex=items.FindLastIndex(item=>item.ContentId<=contentId);
			}
			public bool HasPrev{get{return hasPrev;}set{hasPrev=value;}}
			public Action<Action<_BackwardLog>> _LoadPrev{set{_loadPrev=value;}}
			public int CurrentIndex{get{return currentIndex;}}
			/// <summary>
			/// Calls the loader the manager sets, which it sets only when earlier nodes exist.
			/// </summary>
			public void LoadPrev(Action<IBackwardLog> onFinish){
				_loadPrev.Call(backPart=>onFinish.Call(backPart));
			}
		}
		/// <summary>
		/// Part for an earlier script node whose Terminal point is already recorded.
		/// </summary>
		public class _BackwardLog:LogBase,IBackwardLog
		{
			private State terminalState;
			private bool hasPrev;
			private Action<Action<_BackwardLog>> _loadPrev;
			public _BackwardLog(BacklogManager backlog, int partIndex, string scenarioId, Script script, ConstantValueTable table):
			base(backlog, partIndex, scenarioId, script, table)
			{
				// Steps to just past the terminal content, so the cloned state is the state the
				// following node starts from; LoadBackwardFunction uses it as that node's initial
				// state.
				script.Step.StepTo(script.Terminal.ContentId+1);
				terminalState=script.Step.State.Clone();
				// Items are the first Terminal.ContentId entries of BackwardList.
				this.SetItems(script.Step.BackwardList.Take(script.Terminal.ContentId));
			}
			public bool HasPrev{get{return hasPrev;}set{hasPrev=value;}}
			public Action<Action<_BackwardLog>> _LoadPrev{set{_loadPrev=value;}}
			public State TermialState{get{return terminalState;}}
			public void LoadPrev(Action<IBackwardLog> onFinish){
				_loadPrev.Call(backPart=>onFinish.Call(backPart));
			}
		}
		/// <summary>
		/// Loads the backward part at one index, counted back from the current part (0 is the node
		/// just before it), and passes the result to callback.
		/// </summary>
		private class LoadBackwardFunction
		{
			private BacklogManager backlog;
			private int index;
			public Callback<_BackwardLog> callback;
			public LoadBackwardFunction(BacklogManager backlog, int index)
			{
				this.backlog=backlog;
				this.index=index;
				this.callback=new Callback<_BackwardLog>();
			}
			private void CreateBackward(string scenarioId, Script script, ConstantValueTable table){
				// Converts the backward index to a position counted from the oldest node.
				var log=new _BackwardLog(this.backlog, this.backlog.backwardCount-index-1,scenarioId,script,table);
				// The assignment sets HasPrev and tests it in one step; only a part with an older
				// node gets a loader.
				if(log.HasPrev=(index+1<this.backlog.backwardCount)) log._LoadPrev=onFinish=>this.backlog.LoadBackward(index+1,onFinish);
				this.callback.Call(log);
			}
			public void LoadBackward(){
				// Finds the scenario that holds the node and counts childIndex back from its end.
				// Example: scenarios of 2 and 3 nodes give backwardCount 4 and nodeCounts [4,2];
				// index 0 maps to scenario 1 child 1, index 2 to scenario 0 child 1, and index 3
				// to scenario 0 child 0.
				var scenarioIndex=this.backlog.nodeCounts.FindLastIndex(c=>c>index);
				var childIndex=this.backlog.nodeCounts[scenarioIndex]-index-1;
				var scenario=this.backlog.scenarios[scenarioIndex];
				var script=scenario.Node(childIndex);
				var s=this.backlog.table.FindScenarioScript(script.Id,this.backlog.novel);
				if(script.Step!=null){
					this.CreateBackward(scenario.Id,script,s.Table);
				}
				else if(childIndex==0){
					var save=script.Saves.FirstOrDefault();
					var initial=script.HasInitial && save!=null? save.Parse(): new State();
					script.Step=s.Create(initial);
					s.Load(0, ()=>this.CreateBackward(scenario.Id,script,s.Table));
				}
				else{
					// Any other node continues from the previous node, so that part is loaded
					// first and its terminal state seeds this script.
					this.backlog.LoadBackward(index+1, backPart=>{
						script.Step=s.Create(backPart.TermialState);
						s.Load(0, ()=>this.CreateBackward(scenario.Id,script,s.Table));
					});
				}
			}
		}
		private NovelManager novel;
		private ConstantValueTable table;
		private List<Record.Scenario> scenarios;
		/// <summary>
		/// For each scenario, the nodes from it to the end minus one. Entries not above zero can
		/// only come from the last scenarios, so dropping them keeps indices aligned with
		/// scenarios.
		/// </summary>
		private List<int> nodeCounts;

		/// <summary>
		/// Total nodes minus one, so every node except the newest gets a backward part.
		/// </summary>
		private int backwardCount;//0なら過去ログなし
		private List<_BackwardLog> backwardLogList;
		private _CurrentLog currentPart;
		private List<_ForwardLog> forwardLogList;
		/// <summary>
		/// One loader per backward index, so repeated requests for an index share a single load.
		/// </summary>
		private List<LoadBackwardFunction> backwardLoadFunction;
		public BacklogManager(NovelManager novel, List<Record.Scenario> _scenario){
			this.novel=novel;
			this.scenarios=new List<Record.Scenario>(_scenario);
			//backwardCountを数える
			backwardCount=-1;
			// Sums node counts from the newest scenario backwards, starting at -1 so the newest
			// node is left out.
			this.nodeCounts=_scenario.AsEnumerable().Reverse().Select(group=>backwardCount+=group.NodesCount).Where(c=>c>0).Reverse().ToList();
			this.backwardLogList=new List<_BackwardLog>(this.backwardCount);
			this.forwardLogList=new List<_ForwardLog>();
			this.backwardLoadFunction=Enumerable.Repeat<LoadBackwardFunction>(null, backwardCount).ToList();
			this.table=novel.Index.Table;
			//終端のスクリプトを取得
			var scenario=scenarios.Last();
			//最新part作成
			this.currentPart=new _CurrentLog(this, backwardCount, scenario.Id, scenario.LastNode);
			currentPart.AddToContainer=forePart=>forwardLogList.Add(forePart);
			// Called by the newest forward part. It marks the last script as ending at terminal,
			// then appends a new scenario when the target lies in another one, or a new script
			// node otherwise, and returns the record the next part will replay.
			currentPart.AddRecord=(terminal, save)=>{
				scenarios.Last().Scripts.Last().Terminal=terminal;
				if(save.Point.ScenarioId!=scenarios.Last().Id){
					var scenario2=new Record.Scenario(save);
					scenarios.Add(scenario2);
					return scenario2.FirstNode;
				}
				else{
					var script=new Script(save.Point.ScriptId);
					scenarios.Last().AddNode(script);
					return script;
				}
			};
			currentPart.HasPrev=backwardCount>0;
			if(currentPart.HasPrev){
				currentPart._LoadPrev=onFinish=>{
					this.LoadBackward(0, onFinish);
				};
			}
		}
		public void Close(){
			this.novel.MainThread.CloseBacklog();
		}
		public int BackwardCount{
			// Counts the entries of the loaded backward list, including null placeholders, not the
			// private backwardCount.
			get{return BackwardLogList.Count();}
		}
		public ICurrentLog CurrentLog{get{return currentPart;}}
		public IEnumerable<IBackwardLog> BackwardLogList{get{return backwardLogList.Cast<IBackwardLog>();}}
		public IEnumerable<IForwardLog> ForwardLogList{get{return forwardLogList.Cast<IForwardLog>();}}
		public IEnumerable<ILog> CreateList()
		{
			// Oldest first: backward parts are stored newest first and so are reversed, followed
			// by the current part and then the forward parts in creation order.
			return backwardLogList.Cast<ILog>().Reverse().Concat(new ILog[]{currentPart}).Concat(forwardLogList.Cast<ILog>());
		}
		public IBackwardLog LastBackwardLog{get{return BackwardLogList.LastOrDefault() ?? currentPart;}}
		public IForwardLog LastForwardLog{get{return ForwardLogList.LastOrDefault() ?? currentPart;}}
		/// <summary>
		/// Index 0 is the current part and index k is backwardLogList[k-1]; valid indices run from
		/// 0 to the list's count.
		/// </summary>
		public IBackwardLog BackwardLog(int index){
			if(index<0 || index-1>=backwardLogList.Count) throw new IndexOutOfRangeException();
			IBackwardLog log;
			if(index==0) log=currentPart;
			else log=backwardLogList[index-1];
			return log;
		}
		public IForwardLog ForwardLog(int index){
			if(index<0 || index-1>=forwardLogList.Count) throw new IndexOutOfRangeException();
			if(index==0) return currentPart;
			else return forwardLogList[index-1];
		}
		/// <summary>
		/// Returns null past the oldest node and a cached part when one exists; otherwise it joins
		/// or starts the one loader for that index. The first subscriber stores the result and pads
		/// the list with nulls, so any index can be set.
		/// </summary>
		private void LoadBackward(int index, Action<_BackwardLog> onFinish){
			if(index>=backwardCount){
				onFinish.Call(null);
				return;
			}
			if(index<backwardLogList.Count && backwardLogList[index]!=null){
				onFinish.Call(backwardLogList[index]);
			}
			else{
				var load=backwardLoadFunction[index];
				if(load==null){
					load=new LoadBackwardFunction(this,index);
					backwardLoadFunction[index]=load;
					load.LoadBackward();
					load.callback.AddAction(log=>{
					backwardLogList.AddRange(Enumerable.Repeat<_BackwardLog>(null, Math.Max(index-backwardLogList.Count+1,0)));
						backwardLogList[index]=log;
					});
				}
				load.callback.AddAction(onFinish);
			}
		}
		/// <summary>
		/// index is a part index. Example: scenarios of 2 and 3 nodes give ends [2,5]; index 3
		/// falls in scenario 1, any later scenarios are removed, and 5-1-3 = 1 node is popped so
		/// part 3 becomes the last node; the main thread then restarts from contentId.
		/// </summary>
		public void JumpTo(int index, int contentId, Action onFinish){
			//index以下をすべて剥がす
			//endが含まれるscenarioを探索
			var searchTerminal=0;
			var scenarioEnds=scenarios.Select(scenario=>searchTerminal+=scenario.NodesCount).ToList();
			var endScenario=scenarioEnds.FindIndex(c=>index<c);
			if(endScenario+1<scenarios.Count) scenarios.RemoveRange(endScenario+1,scenarios.Count-endScenario-1);
			for(int i=index;i<scenarioEnds[endScenario]-1;i++) scenarios.Last().PopNode();
			novel.MainThread.JumpTo(scenarios,contentId,onFinish);
		}
	}
}
