/*
 * Holds an entry session's state as two lists kept in step: DataInfos, the typed entries, and
 * ImageInfos, the images they belong to, both indexed by CurrentDataIndex. A derived class fills
 * them in LoadDataFile, which the constructor calls before hooking DataInfos' add and remove
 * notifications into the model's own events. Moving the index raises OnImageChanged, and
 * SaveDataFile writes each entry back through entryData. Counting calls go to an optional
 * ICounter, whose events the model raises again as its own.
 */
namespace Melvolin.DataInput.Client {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using Melvolin.DataInput.Client.Properties;
    using System.Windows.Forms;
    using System.Collections;
    using MELVOLIN.ZenvoTec.Utils;
    
    public abstract class ModelBase : IModel {

        protected CollectionBase<DataInfo> mDataInfos;
        protected CollectionBase<ImageInfo> mImageInfos;

        protected EntryData entryData;

        private DataInput m_InpView;
        
        public DataInput InpView {
            get {
                return m_InpView;
            }
            set {
                m_InpView = value;
            }
        }

        public event EventHandler<DataEventArgs> OnDataAdded;

        public event EventHandler<DataEventArgs> OnDataRemoved;

        public event EventHandler<DataEventArgs> OnDataChanged;

        /// <summary>
        /// Handlers whose method is named mModel_OnImageChanged go to the front of the invocation
        /// list, so they run before the others. All other handlers are appended in subscription
        /// order.
        /// </summary>
        public event EventHandler<ImageEventArgs> OnImageChanged {
            add {
                if (value.Method.Name == "mModel_OnImageChanged") {
                    OnImageChangedDelegate = (EventHandler<ImageEventArgs>)Delegate.Combine(value, OnImageChangedDelegate);
                    return;
                }
                OnImageChangedDelegate += value;
            }
            remove {
                OnImageChangedDelegate -= value;
            }
        }

        /// <summary>
        /// This is the backing delegate of OnImageChanged. Because it is public, code can invoke or
        /// replace it directly, bypassing the ordering in the add accessor.
        /// </summary>
        public EventHandler<ImageEventArgs> OnImageChangedDelegate;

        public Image AnsImg;

        protected void RaiseOnDataAdded(DataEventArgs e) {
            // Copying to a local keeps the null check and the call on the same delegate, even if a
            // handler unsubscribes in between.
            EventHandler<DataEventArgs> handler = OnDataAdded;
            if (handler != null) {
                handler(this, e);
            }
        }

        protected void RaiseOnDataRemoved(DataEventArgs e) {
            EventHandler<DataEventArgs> handler = OnDataRemoved;
            if (handler != null) {
                handler(this, e);
            }
        }

        protected void RaiseOnDataChanged(DataEventArgs e) {
            EventHandler<DataEventArgs> handler = OnDataChanged;
            if (handler != null) {
                handler(this, e);
            }
        }

        protected void RaiseOnImageChanged(ImageEventArgs e) {
            EventHandler<ImageEventArgs> handler = OnImageChangedDelegate;
            if (handler != null) {
                handler(this, e);
            }
        }

        public event EventHandler<CountEventArgs> OnCounterChange;
        public event EventHandler<StringEventArgs> OnCounterClear;
        protected ICounter mCounter;

        private void DataInfos_OnClear(object sender, EventArgs e) {
        }

        private void DataInfos_OnItemRemoved(object sender, CollectionEventArgs<DataInfo> e) {
            RaiseOnDataRemoved(new DataEventArgs(e.Item));
        }

        private void DataInfos_OnItemAdded(object sender, CollectionEventArgs<DataInfo> e) {
            RaiseOnDataAdded(new DataEventArgs(e.Item));
        }

        public CollectionBase<DataInfo> DataInfos {
            get {
                return mDataInfos;
            }
        }

        public CollectionBase<ImageInfo> ImageInfos {
            get {
                return mImageInfos;
            }
        }

        public int ImgsCnt {
            get {
                if (entryData == null) {
                    return 0;
                } else {
                    return entryData.getImgsCnt();
                }
            }
        }

        /// <summary>
        /// -1 means no entry is selected. CurrentDataInfo and CurrentImageInfo index with this
        /// value directly, so read them only after a valid index is set.
        /// </summary>
        protected int mCurrentDataIndex = -1;
        public virtual int CurrentDataIndex {
            get {
                return mCurrentDataIndex;
            }
            set {
                // Invalid moves are ignored silently, not thrown. The runtime may veto the page
                // change, and the value must lie in 0..DataInfos.Count-1. With 3 entries, setting
                // 3 leaves the index unchanged and raises nothing.
                if (!My.RunTime.CanNextPage(value)) return;
                if (mDataInfos == null || mDataInfos.Count == 0 || value < 0 || value >= mDataInfos.Count) return;
                mCurrentDataIndex = value;
                // CurrentImageInfo uses the same index in ImageInfos, so ImageInfos needs at least
                // as many items as DataInfos.
                RaiseOnImageChanged(new ImageEventArgs(CurrentImageInfo, CurrentDataInfo));
            }
        }

        public DataInfo CurrentDataInfo {
            get {
                return mDataInfos[CurrentDataIndex];
            }
        }

        public ImageInfo CurrentImageInfo {
            get {
                return mImageInfos[CurrentDataIndex];
            }
        }

        protected string DataFile = "";

        protected ModelBase(string dataFile, string workName, string depCmd, string typist, DataInput inpView) {
            // Both lists are created before Init so LoadDataFile can fill them. InpView is also
            // assigned before Init, so it is already set when LoadDataFile runs.
            this.mDataInfos = new CollectionBase<DataInfo>();
            this.mImageInfos = new CollectionBase<ImageInfo>();

            InpView = inpView;
            // Init calls the abstract LoadDataFile from the base constructor, so an override runs
            // before the derived class's own constructor body.
            Init(dataFile, workName, depCmd, typist);
        }

        public virtual DataInfo AddDataInfo(DataInfo dataInfo) {
            mDataInfos.Add(dataInfo);
            return dataInfo;
        }

        public virtual DataInfo AddDataInfo(string fileName, string data, string type) {
            DataInfo dataInfo = new DataInfo(fileName, data, type);
            return AddDataInfo(dataInfo);
        }

        public virtual void Clear() {
            mDataInfos.Clear();
            // Only DataInfos is emptied and ImageInfos keeps its items. The index returns to -1
            // without raising OnImageChanged.
            mCurrentDataIndex = -1;
        }

        public virtual void RemoveDataInfo(DataInfo dataInfo) {
            // An entry that is not in the collection is ignored, so a second removal does nothing.
            if (mDataInfos.Contains(dataInfo)) mDataInfos.Remove(dataInfo);
        }

        private void Init(string dataFile, string WorkName, string DepCmd, string TypistId) {
            mCurrentDataIndex = -1;
            // Loading happens before the handlers below are attached, so entries added while
            // loading raise no OnDataAdded.
            LoadDataFile(dataFile, WorkName, DepCmd, TypistId);
            DataInfos.OnItemAdded += DataInfos_OnItemAdded;
            DataInfos.OnItemRemoved += DataInfos_OnItemRemoved;
            DataInfos.OnClear += DataInfos_OnClear;
        }

        public abstract bool LoadDataFile(string fileName, string WorkName, string DepCmd, string TypistId);

        public virtual bool SaveDataFile() {
            try {
                // Entries are paired with images by position, and only the first DataInfos.Count
                // images are written. When addData returns false, editData is called instead, so
                // an existing record is updated.
                for (int i = 0; i < DataInfos.Count; i++) {
                    if (!entryData.addData(ImageInfos[i].ID, DataInfos[i].Type, DataInfos[i].Data, ImageInfos[i].QuestionInfo.QuesInfo)) {
                        entryData.editData(ImageInfos[i].ID, DataInfos[i].Type, DataInfos[i].Data, ImageInfos[i].QuestionInfo.QuesInfo);
                    }
                    // For each entry, the ignore flag follows ImageAlertFlg and is written as
                    // either true or false.
                    if (ImageInfos[i].ImageAlertFlg) {
                        entryData.SetIgnoreD(ImageInfos[i].ID, DataInfos[i].Type, true);
                    } else {
                        entryData.SetIgnoreD(ImageInfos[i].ID, DataInfos[i].Type, false);
                    }
                }
                return entryData.saveDataFile(DataFile);
            } catch (Exception exp) {
                MessageBox.Show(exp.ToString());
                return false;
            }
        }

        public virtual int GetCurFinishPos() {
            // The finish position is the number of entries made so far, which is one past the last
            // valid index.
            return DataInfos.Count;
        }

        public virtual ICounter Counter {
            get {
                return mCounter;
            }
            set {
                mCounter = value;
                AttachToCounter(mCounter);
            }
        }

        /// <summary>
        /// A null counter is stored but not wired up. A non-null one receives this model and has
        /// its events forwarded.
        /// </summary>
        private void AttachToCounter(ICounter counter) {
            if (counter == null) return;

            counter.Model = this;

            counter.OnCounterChange += RaiseOnOnCounterChange;
            counter.OnCounterClear += RaiseOnCounterClear;
        }

        /// <summary>
        /// The counter stays the sender; it is not replaced by this model.
        /// </summary>
        protected void RaiseOnCounterClear(object sender, StringEventArgs e) {
            EventHandler<StringEventArgs> handler = OnCounterClear;
            if (handler != null) {
                handler(sender, e);
            }
        }

        protected void RaiseOnOnCounterChange(object sender, CountEventArgs e) {
            EventHandler<CountEventArgs> handler = OnCounterChange;
            if (handler != null) {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Each Write overload does nothing when there is no counter, and in that case Output
        /// returns -1.
        /// </summary>
        public virtual void Write() {
            if (mCounter != null) {
                mCounter.Write();
            }
        }

        public virtual void Write(string key) {
            if (mCounter != null) {
                mCounter.Write(key);
            }
        }

        public virtual void Write(string key, bool isSum) {
            if (mCounter != null) {
                mCounter.Write(key, isSum);
            }
        }

        public virtual void Write(string key, int count) {
            if (mCounter != null) {
                mCounter.Write(key, count);
            }
        }

        public virtual void Write(string key, int count, bool isSum) {
            if (mCounter != null) {
                mCounter.Write(key, count, isSum);
            }
        }

        public virtual int Output(string item) {
            if (mCounter != null) {
                return mCounter.Output(item);
            }
            return -1;
        }

        public int MergeEG(ref ImageInfo imgInfo) {
            return -1;
        }

        public void MergeData(DataInfo di, string value) {
            // di.Data is split with ItemsStrUtil, the new value is appended after the existing
            // items, and the list is combined back.
            List<string> strArray = ItemsStrUtil.divStr(di.Data);
            strArray.Add(value);
            di.Data = ItemsStrUtil.combStrs(strArray);
        }

        // 判断当前图像中是否有 Prompt 项
        protected bool IsHavePrompt(EntryData ed) {
            // getTS returns a comma-separated list of types, and an item must equal P exactly. So
            // "T,P" gives true, but "TP" or "T, P" gives false.
            string tTypeArray = ed.getTS();
            string[] tTypes;
            tTypes = tTypeArray.Split(',');
            foreach (string Type in tTypes) {
                if (Type == "P") {
                    return true;
                }
            }
            return false;
        }
    }
}
