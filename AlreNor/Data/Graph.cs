using System;
using System.Collections.Generic;
using AlreNor.Optimization;
using AlreNor.Extensions;

namespace AlreNor.Data
{
    /// <summary>
    /// A graph that maintains Node and Connection classes.
    /// </summary>
    public class Graph
    {
        /// <summary>
        /// Constructor that initializes the node collection.
        /// </summary>
        public Graph()
        {
            _nodes = new List<Node>();
        }

        /// <summary>
        /// Gets the number of nodes in the graph.
        /// </summary>
        public int Count
        {
            get { return (_nodes == null) ? 0 : _nodes.Count; }
        }

        /// <summary>
        /// Adds a Node to the graph if it does not already exist (checks equality by .ID).
        /// Note: does not do a deep check of edges.
        /// </summary>
        /// <param name="node">The node to add.</param>
        /// <returns>True if the node was added.</returns>
        public bool AddNode(Node node)
        {
            bool exists = false;

            // make sure new node does not already exist
            for ( int n = 0; n < _nodes.Count; n++ )
            {
                // Uniqueness is by ID only, so a different Node object that carries an existing ID
                // is refused, while the same object is refused as a duplicate too.
                if ( _nodes[n].ID == node.ID )
                {
                    exists = true;
                    break;
                }
            }

            // A null node throws on node.ID inside the loop when the graph is non-empty, but is
            // added without any check when the graph is empty.
            if ( !exists ) _nodes.Add( node ); // add it

            return ( !exists );
        }

        /// <summary>
        /// Adds a Node to the graph by ID.
        /// </summary>
        /// <param name="id">The ID for the new Node.</param>
        /// <returns>True if the node was added.</returns>
        public bool AddNode(int id)
        {
            return AddNode( new Node( id ) );
        }

        /// <summary>
        /// Adds a Node with data to the graph.
        /// </summary>
        /// <param name="id">The ID for the new Node.</param>
        /// <param name="data">The data for the new Node.</param>
        /// <returns>True if the node was added.</returns>
        public bool AddNode(int id, object data)
        {
            return AddNode( new Node( id, data ) );
        }

        /// <summary>
        /// Adds a new automatic node with an automatically assigned ID.
        /// </summary>
        public Node AddNode()
        {
            // With no nodes the new ID is 0; otherwise it is one past the largest ID, so IDs 3, 7
            // and 5 give 8. If the largest ID is Int32.MaxValue the sum wraps to Int32.MinValue,
            // and the new node is rejected only if that ID is already present.
            int max_id = (_nodes.Count > 0) ? Int32.MinValue : -1;
            for ( int n = 0; n < _nodes.Count; n++ )
                if ( _nodes[n].ID > max_id ) max_id = _nodes[n].ID;
            Node node = new Node( max_id + 1 );
            // The result of AddNode is ignored, so the node returned here may not be in the graph
            // when its computed ID collides with an existing one.
            AddNode( node );
            return node;
        }

        /// <summary>
        /// Removes the given Node from the graph.
        /// In addition, disconnects each end point of the connection from this Node.
        /// </summary>
        /// <param name="node">The Node to be removed.</param>
        /// <returns>True if the Node was successfully removed.</returns>
        public bool RemoveNode(Node node)
        {
            bool removed = false;
            // The walk runs backwards so that RemoveAt does not shift the entries still to be
            // visited. The loop also does not stop at the first match, so every occurrence of the
            // reference is removed.
            for ( int i = _nodes.Count - 1; i >= 0; i-- )
            {
                // Matching is by reference (Node.Equals falls back to reference equality). A
                // different Node with the same ID is therefore not removed.
                if ( _nodes[i] == node )
                {
                    // disconnect all nodes, removing their connections and back connections
                    _nodes[i].DisconnectAll();

                    // remove node
                    _nodes.RemoveAt( i );
                    removed = true;
                }
            }

            return removed;
        }

        /// <summary>
        /// Removes the Node with the given id from the graph.
        /// In addition, disconnects each end point of the connection from this Node.
        /// </summary>
        /// <param name="id">The ID of the Node to be removed.</param>
        /// <returns>True if the Node was successfully removed.</returns>
        public bool RemoveNode(int id)
        {
            // An unknown ID gives null here, which matches nothing in the list, so the call
            // returns false.
            Node node = GetNode( id );
            return RemoveNode( node );
        }

        /// <summary>
        /// Removes all existing Nodes.
        /// </summary>
        public void RemoveAllNodes()
        {
            // Each node is unlinked before it is dropped, so any Node references a caller still
            // holds come back with empty connection lists.
            for ( int n = _nodes.Count - 1; n >= 0; n-- )
            {
                _nodes[n].DisconnectAll();
                _nodes.RemoveAt( n );
            }
        }

        /// <summary>
        /// Sees if a Node exists in the graph.
        /// </summary>
        /// <param name="node">Node to check.</param>
        /// <returns>True of the graph has the Node.</returns>
        public bool HasNode(Node node)
        {
            for ( int n = 0; n < _nodes.Count; n++ )
            {
                if ( _nodes[n] == node )
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Sees if a Node with the given ID exists in the graph.
        /// </summary>
        /// <param name="id">The ID of the Node to check.</param>
        /// <returns>True if the graph has the Node.</returns>
        public bool HasNode(int id)
        {
            for ( int n = 0; n < _nodes.Count; n++ )
            {
                if ( _nodes[n].ID == id )
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Finds first Node in the graph whose 'Data' in ".Data.Equals(data)".
        /// </summary>
        /// <param name="data">The data whose equational Node will be returned.</param>
        /// <returns>First Node where .Data.Equals(data), if it exists.</returns>
        public Node FindNode(object data)
        {
            if ( _nodes != null && _nodes.Count > 0 )
            {
                for ( int n = 0; n < _nodes.Count; n++ )
                {
                    // object.Equals treats two nulls as equal, so FindNode(null) returns the first
                    // node that has no data.
                    if ( object.Equals( _nodes[n].Data, data ) )
                        return _nodes[n];
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the Node with the given ID.
        /// </summary>
        /// <param name="id">The ID of the Node to return.</param>
        public Node GetNode(int id)
        {
            for ( int n = 0; n < _nodes.Count; n++ )
            {
                if ( _nodes[n].ID == id )
                    return _nodes[n];
            }

            return null;
        }

        /// <summary>
        /// Indexes the nodes.
        /// </summary>
        /// <param name="index">Index of node to return.</param>
        /// <returns>Node at the given index; throws an exception if index is beyond extremes.</returns>
        public Node this[int index]
        {
            get
            {
                // List indexing would throw ArgumentOutOfRangeException. This check turns an
                // out-of-range index into IndexOutOfRangeException instead.
                if ( _nodes != null && 0 <= index && index < _nodes.Count )
                    return _nodes[index];
                throw new IndexOutOfRangeException( "Index out of range in NodeGraph indexer." );
            }
        }

        /// <summary>
        /// Connects one node to another by a non-weighted Connection.
        /// Note: Repeated calls are safe; they override existing connections or do nothing.
        /// </summary>
        /// <param name="from">The start of the connection.</param>
        /// <param name="to">The end of the connection.</param>
        /// <returns>True if the nodes are connected.</returns>
        public bool Connect(Node from, Node to)
        {
            return Connect( from, to, 0.0 );
        }

        /// <summary>
        /// Connects one node to another by a weighted Connection.
        /// Note: Repeated calls are safe; they override existing connections or do nothing.
        /// </summary>
        /// <param name="from">The start of the connection.</param>
        /// <param name="to">The end of the connection.</param>
        /// <param name="weight">The weight of the connection.</param>
        /// <returns>True if the nodes are connected.</returns>
        public bool Connect(Node from, Node to, double weight)
        {
            return Connect( from, to, weight, false );
        }

        /// <summary>
        /// Connects one node to another by a weighted and possibly bidirectional Connection.
        /// Note: Repeated calls are safe; they override existing connections or do nothing.
        /// </summary>
        /// <param name="from">The start of the connection.</param>
        /// <param name="to">The end of the connection.</param>
        /// <param name="weight">The weight of the connection.</param>
        /// <param name="bidirectional">Should the connection be bidirectional?</param>
        /// <returns>True if the nodes are connected.</returns>
        public bool Connect(Node from, Node to, double weight, bool bidirectional)
        {
            bool fwd = false, rev = false;

            // If either end is null, nothing is linked and the call returns false.
            if ( from != null && to != null )
            {
                // complete forward connection
                from.ConnectTo( to, weight );
                fwd = true;

                // are we establishing bidirectional connection?
                if ( bidirectional )
                {
                    // The reverse direction is a second, separate pair of Connection objects. It
                    // is not a flag on the forward one.
                    from.ConnectFrom( to, weight );
                    rev = true;
                }
            }

            // The result is true when the ends are non-null. Both flags are set together, so a
            // bidirectional request never returns true with only one direction in place.
            return ( fwd && !bidirectional || rev );
        }

        /// <summary>
        /// Connects one node to another by a non-weighted Connection by ID.
        /// </summary>
        /// <param name="idFrom">The ID of the node from which to connect.</param>
        /// <param name="idTo">The ID of the node to which to connect.</param>
        /// <returns>True if the nodes are connected.</returns>
        public bool Connect(int idFrom, int idTo)
        {
            return Connect( idFrom, idTo, 0.0 );
        }

        /// <summary>
        /// Connects one node to another by a weighted Connection by ID.
        /// </summary>
        /// <param name="idFrom">The ID of the node from which to connect.</param>
        /// <param name="idTo">The ID of the node to which to connect.</param>
        /// <param name="weight">The weight of the connection.</param>
        /// <returns>True if the nodes are connected.</returns>
        public bool Connect(int idFrom, int idTo, double weight)
        {
            return Connect( idFrom, idTo, weight, false );
        }

        /// <summary>
        /// Connects one node to another by a weighted and possibly bidirectional Connection.
        /// </summary>
        /// <param name="idFrom">The ID of the node from which to connect.</param>
        /// <param name="idTo">The ID of the node to which to connect.</param>
        /// <param name="weight">The weight of the connection.</param>
        /// <param name="bidirectional">Should the connection be bidirectional?</param>
        /// <returns>True if the nodes are connected.</returns>
        public bool Connect(int idFrom, int idTo, double weight, bool bidirectional)
        {
            // IDs that are not found resolve to null. Connect then does nothing and returns false
            // instead of throwing.
            Node fromNode = GetNode( idFrom );
            Node toNode = GetNode( idTo );

            return Connect( fromNode, toNode, weight, bidirectional );
        }

        /// <summary>
        /// Disconnects one node from another when a directed connection exists.
        /// </summary>
        /// <param name="from">The start of the connection.</param>
        /// <param name="to">The end of the connection.</param>
        /// <returns>True if the Connection was removed. False if the nodes were never connected.</returns>
        public bool Disconnect(Node from, Node to)
        {
            return Disconnect( from, to, false );
        }

        /// <summary>
        /// Disconnects one node from another.
        /// </summary>
        /// <param name="from">The start of the connection.</param>
        /// <param name="to">The end of the connection.</param>
        /// <param name="bidirectional">Should the connection be bidirectional?</param>
        /// <returns>True if the Connection was removed. False if the nodes were never connected.</returns>
        public bool Disconnect(Node from, Node to, bool bidirectional)
        {
            int count = 0;

            if ( from != null && to != null )
            {
                // disconnect forward connection
                count = from.Disconnect( to );

                // disconnect backward connection
                if ( bidirectional )
                {
                    // The reverse link is removed from the other side, so both directed links go
                    // when bidirectional is set.
                    count += to.Disconnect( from );
                }
            }

            // False when neither end held a matching connection, or when either end is null.
            return ( count > 0 );
        }

        /// <summary>
        /// Disconnects one node from another when a directed connection exists.
        /// </summary>
        /// <param name="idFrom">The ID of the node from which to connect.</param>
        /// <param name="idTo">The ID of the node to which to connect.</param>
        /// <returns>True if the Connection was removed. False if the nodes were never connected.</returns>
        public bool Disconnect(int idFrom, int idTo)
        {
            return Disconnect( idFrom, idTo, false );
        }

        /// <summary>
        /// Disconnects one node from another.
        /// </summary>
        /// <param name="idFrom">The ID of the node from which to connect.</param>
        /// <param name="idTo">The ID of the node to which to connect.</param>
        /// <param name="bidirectional">Should the connection be bidirectional?</param>
        /// <returns>True if the Connection was removed. False if the nodes were never connected.</returns>
        public bool Disconnect(int idFrom, int idTo, bool bidirectional)
        {
            Node fromNode = GetNode( idFrom );
            Node toNode = GetNode( idTo );

            return Disconnect( fromNode, toNode, bidirectional );
        }

        /// <summary>
        /// Connects the given node to all other nodes with a default Connection weight of 0 and without circular Connection.
        /// </summary>
        /// <param name="node">The node from which to connect.</param>
        public void ConnectToAll(Node node)
        {
            ConnectToAll( node, 0 );
        }

        /// <summary>
        /// Connects the given node to all other nodes with a default Connection weight and without circular Connection.
        /// </summary>
        /// <param name="node">The node from which to connect.</param>
        /// <param name="weight">The weight of the connection.</param>
        public void ConnectToAll(Node node, double weight)
        {
            ConnectToAll( node, weight, false );
        }

        /// <summary>
        /// Connects the given node to all other nodes with a default Connection weight.
        /// </summary>
        /// <param name="node">The node from which to connect.</param>
        /// <param name="weight">The weight of the connection.</param>
        /// <param name="wantCircular">Circular connections would be to oneself.</param>
        public void ConnectToAll(Node node, double weight, bool wantCircular)
        {
            ConnectToAll( node, weight, wantCircular, false );
        }

        /// <summary>
        /// Connects the given node to all other nodes with a default Connection weight and possibly bidirectional.
        /// </summary>
        /// <param name="node">The node from which to connect.</param>
        /// <param name="weight">The weight of the connection.</param>
        /// <param name="wantCircular">Circular connections would be to oneself.</param>
        /// <param name="bidirectional">Should the connections be bidirectional?</param>
        public void ConnectToAll(Node node, double weight, bool wantCircular, bool bidirectional)
        {
            if ( node != null )
            {
                for ( int n = 0; n < _nodes.Count; n++ )
                {
                    // A self-link is added only when wantCircular is set. A repeated call updates
                    // the weight rather than adding another entry.
                    if ( node != _nodes[n] || wantCircular )
                    {
                        node.ConnectTo( _nodes[n], weight );
                    }

                    // The reverse link is skipped for the node itself even when wantCircular is
                    // true, because it would duplicate the self-link already made.
                    if ( bidirectional && node != _nodes[n] ) // oneself is not bidirectional
                    {
                        node.ConnectFrom( _nodes[n], weight );
                    }
                }
            }
        }

        /// <summary>
        /// Connects the given node to all other nodes with a default Connection weight of 0 and without circular Connection.
        /// </summary>
        /// <param name="idFrom">The ID of the node from which to connect.</param>
        public void ConnectToAll(int idFrom)
        {
            ConnectToAll( idFrom, 0 );
        }

        /// <summary>
        /// Connects the given node to all other nodes with a default Connection weight and without circular Connection.
        /// </summary>
        /// <param name="idFrom">The ID of the node from which to connect.</param>
        /// <param name="weight">The weight of the connection.</param>
        public void ConnectToAll(int idFrom, double weight)
        {
            ConnectToAll( idFrom, weight, false );
        }

        /// <summary>
        /// Connects the given node to all other nodes with a default Connection weight.
        /// </summary>
        /// <param name="idFrom">The ID of the node from which to connect.</param>
        /// <param name="weight">The weight of the connection.</param>
        /// <param name="wantCircular">Circular connections would be to oneself.</param>
        public void ConnectToAll(int idFrom, double weight, bool wantCircular)
        {
            ConnectToAll( idFrom, weight, wantCircular, false );
        }

        /// <summary>
        /// Connects the given node to all other nodes with a default Connection weight and possibly bidirectional.
        /// </summary>
        /// <param name="idFrom">The ID of the node from which to connect.</param>
        /// <param name="weight">The weight of the connection.</param>
        /// <param name="wantCircular">Circular connections would be to oneself.</param>
        /// <param name="bidirectional">Should the connection be bidirectional?</param>
        public void ConnectToAll(int idFrom, double weight, bool wantCircular, bool bidirectional)
        {
            Node fromNode = GetNode( idFrom );

            ConnectToAll( fromNode, weight, wantCircular, bidirectional );
        }

        /// <summary>
        /// Connects all other nodes to the given node with a default Connection weight of 0 and without circular Connection.
        /// </summary>
        /// <param name="node">The node to which to connect.</param>
        public void ConnectFromAll(Node node)
        {
            ConnectFromAll( node, 0 );
        }

        /// <summary>
        /// Connects all other nodes to the given node with a default Connection weight and without circular Connection.
        /// </summary>
        /// <param name="node">The node to which to connect.</param>
        /// <param name="weight">The weight of the connection.</param>
        public void ConnectFromAll(Node node, double weight)
        {
            ConnectFromAll( node, weight, false );
        }

        /// <summary>
        /// Connects the all other nodes to the given node with a default Connection weight and possibly with circular Connection.
        /// </summary>
        /// <param name="node">The node to which to connect.</param>
        /// <param name="weight">The weight of the connection.</param>
        /// <param name="wantCircular">Circular connections would be to oneself.</param>
        public void ConnectFromAll(Node node, double weight, bool wantCircular)
        {
            ConnectFromAll( node, weight, wantCircular, false );
        }

        /// <summary>
        /// Connects the all other nodes to the given node with a default Connection weight and possibly bidirectional.
        /// </summary>
        /// <param name="node">The node to which to connect.</param>
        /// <param name="weight">The weight of the connection.</param>
        /// <param name="wantCircular">Circular connections would be to oneself.</param>
        /// <param name="bidirectional">Should the connections be bidirectional?</param>
        public void ConnectFromAll(Node node, double weight, bool wantCircular, bool bidirectional)
        {
            // A null node (for example from an unknown ID) makes every ConnectFromAll overload do
            // nothing.
            if ( node != null )
            {
                for ( int n = 0; n < _nodes.Count; n++ )
                {
                    if ( node != _nodes[n] || wantCircular )
                    {
                        // This mirrors ConnectToAll: each other node gains a link into the given
                        // node, and bidirectional adds the outgoing link as well.
                        node.ConnectFrom( _nodes[n], weight );
                    }

                    if ( bidirectional && node != _nodes[n] ) // oneself is not bidirectional
                    {
                        node.ConnectTo( _nodes[n], weight );
                    }
                }
            }
        }

        /// <summary>
        /// Connects all other nodes to the given node with a default Connection weight of 0 and without circular Connection.
        /// </summary>
        /// <param name="idTo">The ID of the node to which to connect.</param>
        public void ConnectFromAll(int idTo)
        {
            ConnectFromAll( idTo, 0 );
        }

        /// <summary>
        /// Connects all other nodes to the given node with a default Connection weight and without circular Connection.
        /// </summary>
        /// <param name="idTo">The ID of the node to which to connect.</param>
        /// <param name="weight">The weight of the connection.</param>
        public void ConnectFromAll(int idTo, double weight)
        {
            ConnectFromAll( idTo, weight, false );
        }

        /// <summary>
        /// Connects all other nodes to the given node with a default Connection weight.
        /// </summary>
        /// <param name="idTo">The ID of the node to which to connect.</param>
        /// <param name="weight">The weight of the connection.</param>
        /// <param name="wantCircular">Circular connections would be to oneself.</param>
        public void ConnectFromAll(int idTo, double weight, bool wantCircular)
        {
            ConnectFromAll( idTo, weight, wantCircular, false );
        }

        /// <summary>
        /// Connects all other nodes to the given node with a default Connection weight and possibly bidirectional.
        /// </summary>
        /// <param name="idTo">The ID of the node to which to connect.</param>
        /// <param name="weight">The weight of the connection.</param>
        /// <param name="wantCircular">Circular connections would be to oneself.</param>
        /// <param name="bidirectional">Should the connections be bidirectional?</param>
        public void ConnectFromAll(int idTo, double weight, bool wantCircular, bool bidirectional)
        {
            Node toNode = GetNode( idTo );

            ConnectFromAll( toNode, weight, wantCircular, bidirectional );
        }

        /// <summary>
        /// Connects every node to every other node with a default Connection weight of 0.
        /// </summary>
        /// <param name="wantCircular">Circular connections would be to oneself.</param>
        public void ConnectAll(bool wantCircular)
        {
            // connect all nodes to each other
            for ( int n = 0; n < _nodes.Count; n++ )
                for ( int m = 0; m < _nodes.Count; m++ )
                    if ( n != m || wantCircular )
                        _nodes[n].ConnectTo( _nodes[m] );
        }

        /// <summary>
        /// Disconnects all nodes from each other and back eliminating all connections.
        /// </summary>
        public void DisconnectAll()
        {
            // disconnect each node one at a time; this will eliminate all connections "from" each node
            for ( int n = 0; n < _nodes.Count; n++ )
                _nodes[n].DisconnectAll();
        }

        /// <summary>
        /// Gets all connections in the graph.
        /// </summary>
        /// <param name="wantCircular">Circular connections would be to oneself.</param>
        public List<Connection> GetAllConnections(bool wantCircular)
        {
            var connections = new List<Connection>();

            for ( int n = 0; n < _nodes.Count; n++ )
            {
                // Each link sits in both ends' lists, so only its start reports it, as outgoing,
                // and each link is returned once.
                List<Connection> nodeConnections = _nodes[n].GetOutgoingConnections( wantCircular );
                if ( nodeConnections != null && nodeConnections.Count > 0 )
                {
                    connections.AddRange( nodeConnections );
                }
            }

            return connections;
        }

        /// <summary>
        /// Gets a string representation of this graph.
        /// </summary>
        public override string ToString()
        {
            return string.Format( "Nodes: {0}; Connections: {1}", Count, GetAllConnections( true ).Count );
        }

        /// <summary>
        /// Sees if this graph is equal to another.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        public override bool Equals(object obj)
        {
            if ( obj is Graph )
            {
                Graph graph = (Graph)obj;
                // base.Equals is reference equality, so two graphs with identical nodes and links
                // are still unequal.
                return base.Equals( graph );
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the hash code of this graph.
        /// </summary>
        public override int GetHashCode()
        {
            // Kept consistent with Equals, which compares by reference.
            return base.GetHashCode();
        }

        /// <summary>
        /// Simple graph partition algorithm.
        /// </summary>
        /// <param name="tFn">The callback function that specifies whether two nodes are similar.</param>
        /// <param name="oFn">An optional optimization callback.</param>
        public List<List<Node>> Cluster(NodeAffinityCallback tFn, OptimizationCallback oFn = null)
        {
            // An empty graph gives null rather than an empty list, so callers must check for null.
            if ( _nodes == null || _nodes.Count == 0 )
                return null;

            // The capacity equals the node count because at worst every node ends up in a cluster
            // of its own.
            var clusters = new List<List<Node>>( _nodes.Count );
            ClusterHelper( clusters, this, tFn, oFn );
            return clusters;
        }

        /// <summary>
        /// Helper method for simple graph partition algorithm.
        /// </summary>
        /// <param name="clusters">Clusters of nodes that have been partitioned.</param>
        /// <param name="graph">The graph being partitioned.</param>
        /// <param name="tFn">The callback function that specifies whether two nodes are similar.</param>
        /// <param name="oFn">An optional optimization callback.</param>
        private void ClusterHelper(List<List<Node>> clusters, Graph graph, NodeAffinityCallback tFn, OptimizationCallback oFn = null)
        {
            // The callback receives the size of the graph still left to partition, which shrinks
            // on each recursion and ends at 0.
            if ( oFn != null ) oFn( graph.Count );

            // This is the stop condition: every node has been placed in some cluster.
            if ( graph.Count == 0 )
                return;

            // Pick a random starting node.
            int start = AlreNor.Extensions.RandomEx.Integer( 0, graph.Count - 1 );
            var first = graph[start];

            // Add an empty cluster to hold nodes. We add a new cluster for each recursion of this method.
            clusters.Add( new List<Node>( graph.Count ) );

            // Add the first node, with which we start the cluster being formed.
            clusters[clusters.Count - 1].Add( first );

            // The remnant graph scope is updated when no edge to the first is satisfied by the given closure.
            var remnant = new Graph();

            // Re-walk the graph from the selected first node.
            for ( int n = 0; n < graph.Count; n++ )
            {
                if ( n != start ) // skip the first node
                {
                    bool added_to_cluster = false;

                    var node = graph[n];

                    // If they have a connection, see if they have sufficient affinity to be in the same cluster.
                    if ( first.HasConnectionTo( node ) )
                    {
                        var connection = first.GetConnectionTo( node );

                        // The callback decides membership. Nodes it rejects, and nodes with no
                        // link from the start node, carry over to the next round.
                        if ( tFn( connection ) ) // e.g., connection.Weight < theta
                        {
                            // Add node to first node's cluster.
                            clusters[clusters.Count - 1].Add( node );
                            added_to_cluster = true;
                        }
                    }

                    // If the node was not added to the first node's cluster, add it to the remnant graph.
                    if ( !added_to_cluster )
                    {
                        // AddNode deduplicates by ID, so a second node with the same ID is dropped
                        // here and is never placed in any cluster.
                        remnant.AddNode( node );
                    }
                }
            }

            // Carry on the process with the remnant graph.
            ClusterHelper( clusters, remnant, tFn, oFn );
        }

        /// <summary>
        /// Nested class for a connection between two nodes in a graph.
        /// </summary>
        public class Connection
        {
            /// <summary>
            /// Constructor that initializes a non-weighted connection between two nodes.
            /// </summary>
            /// <param name="from">The start of the connection.</param>
            /// <param name="to">The end of the connection.</param>
            public Connection(Node from, Node to)
                : this( from, to, 0 )
            {
            }

            /// <summary>
            /// Constructor that initializes a weighted connection between two nodes.
            /// </summary>
            /// <param name="from">The start of the connection.</param>
            /// <param name="to">The end of the connection.</param>
            /// <param name="weight">The weight of the connection.</param>
            public Connection(Node from, Node to, double weight)
            {
                _from = from;
                _to = to;
                _weight = weight;
            }

            /// <summary>
            /// Gets or sets the starting point of the Connection.
            /// </summary>
            public Node From { get { return _from; } set { _from = value; } }

            /// <summary>
            /// Gets or sets the ending point of the Connection.
            /// </summary>
            public Node To { get { return _to; } set { _to = value; } }

            /// <summary>
            /// Gets or sets the weight of the Connection.
            /// </summary>
            public double Weight { get { return _weight; } set { _weight = value; } }

            /// <summary>
            /// Gets whether the Connection is weighted (non-zero).
            /// </summary>
            public bool IsWeighted { get { return ( _weight != 0 ); } }

            /// <summary>
            /// Gets whether the Connection is circular, that is, from and to the same node.
            /// </summary>
            public bool IsCircular { get { return ( From == To ); } }

            /// <summary>
            /// Gets the string representation of this Connection.
            /// </summary>
            public override string ToString()
            {
                // This throws if either end is null.
                return string.Format( "From: {0} -> To: {1}", From.ID, To.ID );
            }

            /// <summary>
            /// Sees if this Connection is equal to another.
            /// </summary>
            /// <param name="obj">The object being compared.</param>
            public override bool Equals(object obj)
            {
                if ( obj is Connection )
                {
                    Connection conn = (Connection)obj;
                    // Two distinct Connection objects with the same ends and weight compare equal,
                    // such as the copies held on each end of a link.
                    return ( From == conn.From &&
                             To == conn.To &&
                             Weight == conn.Weight );
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Gets the hash code of this Connection.
            /// </summary>
            public override int GetHashCode()
            {
                // Built from what Equals compares, so equal connections hash alike.
                return ( From?.GetHashCode() ?? 0 ) ^ ( ( To?.GetHashCode() ?? 0 ) * 31 ) ^ Weight.GetHashCode();
            }

            private Node _from, _to;
            private double _weight;
        }

        /// <summary>
        /// Nested class for a node in a graph, with its edges.
        /// </summary>
        public class Node
        {
            /// <summary>
            /// Constructor that initializes with an ID and no data.
            /// </summary>
            /// <param name="id">The ID of this Node.</param>
            public Node(int id)
                : this( id, null )
            {
            }

            /// <summary>
            /// Constructor that initializes with an ID and data.
            /// </summary>
            /// <param name="id">The ID of this Node.</param>
            /// <param name="data">The data of this Node.</param>
            public Node(int id, object data)
            {
                _id = id;
                _data = data;
                // Every node owns a list from construction, so the null checks in Count never fire
                // through these constructors.
                _connections = new List<Connection>();
            }

            /// <summary>
            /// Gets the ID of this Node, which is unchangeable.
            /// </summary>
            public int ID { get { return _id; } }

            /// <summary>
            /// Gets or sets the Data object at this Node.
            /// This value may be null.
            /// </summary>
            public object Data { get { return _data; } set { _data = value; } }

            /// <summary>
            /// Gets the Connections from this Node.
            /// Connections could be the result of Nodes "From" others connected "To" this Node.
            /// A two-way connection will be a connection from another node to this node, and a
            /// separate connection from this node to that node.
            /// </summary>
            public List<Connection> Connections { get { return _connections; } }

            /// <summary>
            /// Gets the size of the connections (edges) list of this Node.
            /// </summary>
            public int Count
            {
                get { return ( _connections == null ) ? 0 : _connections.Count; }
            }

            /// <summary>
            /// Sees if this node has a connection "To" another node.
            /// </summary>
            /// <param name="node">The Node to check.</param>
            /// <returns>True if this node is connected "To" the other node.</returns>
            public bool HasConnectionTo(Node node)
            {
                for ( int n = 0; n < _connections.Count; n++ )
                {
                    // Both checks are needed because the list mixes outgoing links (From == this)
                    // with incoming ones (To == this).
                    if ( _connections[n].From == this && _connections[n].To == node )
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Sees if this node has a connection "To" another node by ID.
            /// </summary>
            /// <param name="id">The ID of the Node to check.</param>
            /// <returns>True if this node is connected "To" the other node.</returns>
            public bool HasConnectionTo(int id)
            {
                for ( int n = 0; n < _connections.Count; n++ )
                {
                    // A connection whose To is null makes this throw.
                    if ( _connections[n].From == this && _connections[n].To.ID == id )
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Sees if this node has a connection "From" another node.
            /// </summary>
            /// <param name="node">The Node to check.</param>
            /// <returns>True if this node is connected "From" the other node.</returns>
            public bool HasConnectionFrom(Node node)
            {
                for ( int n = 0; n < _connections.Count; n++ )
                {
                    if ( _connections[n].From == node && _connections[n].To == this )
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Sees if this node has a connection "From" another node by ID.
            /// </summary>
            /// <param name="id">The ID of the Node to check.</param>
            /// <returns>True if this node is connected "From" the other node.</returns>
            public bool HasConnectionFrom(int id)
            {
                for ( int n = 0; n < _connections.Count; n++ )
                {
                    if ( _connections[n].From.ID == id && _connections[n].To == this )
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Sees if this node either has a connection to or a connection from another node.
            /// </summary>
            /// <param name="node">The Node to check.</param>
            /// <returns>True if this node is connected either "To" or "From" the other node.</returns>
            public bool HasConnection(Node node)
            {
                return ( HasConnectionTo( node ) || HasConnectionFrom( node ) );
            }

            /// <summary>
            /// Sees if this node either has a connection to or a connection from another node by ID.
            /// </summary>
            /// <param name="id">The ID of the Node to check.</param>
            /// <returns>True if this node is connected either "To" or "From" the other node.</returns>
            public bool HasConnection(int id)
            {
                return ( HasConnectionTo( id ) || HasConnectionFrom( id ) );
            }

            /// <summary>
            /// Gets the Connection from this node "To" the other.
            /// </summary>
            /// <param name="node">The node.</param>
            /// <returns>Connection to "node" if it exists, null otherwise.</returns>
            public Connection GetConnectionTo(Node node)
            {
                for ( int n = 0; n < _connections.Count; n++ )
                {
                    if ( _connections[n].From == this && _connections[n].To == node )
                        return _connections[n];
                }

                return null;
            }

            /// <summary>
            /// Gets the Connection from this node "To" the other by ID.
            /// </summary>
            /// <param name="id">The ID of the Node to be returned.</param>
            /// <returns>Connection to "node" if it exists, null otherwise.</returns>
            public Connection GetConnectionTo(int id)
            {
                for ( int n = 0; n < _connections.Count; n++ )
                {
                    if ( _connections[n].From == this && _connections[n].To.ID == id )
                        return _connections[n];
                }

                return null;
            }

            /// <summary>
            /// Gets the Connection from another node "To" this.
            /// </summary>
            /// <param name="node">The node.</param>
            /// <returns>Connection to "node" if it exists, null otherwise.</returns>
            public Connection GetConnectionFrom(Node node)
            {
                for ( int n = 0; n < _connections.Count; n++ )
                {
                    if ( _connections[n].From == node && _connections[n].To == this )
                        return _connections[n];
                }

                return null;
            }

            /// <summary>
            /// Gets the Connection from another node "To" this by ID.
            /// </summary>
            /// <param name="id">The ID of the node.</param>
            /// <returns>Connection to "node" if it exists, null otherwise.</returns>
            public Connection GetConnectionFrom(int id)
            {
                for ( int n = 0; n < _connections.Count; n++ )
                {
                    if ( _connections[n].From.ID == id && _connections[n].To == this )
                        return _connections[n];
                }

                return null;
            }

            /// <summary>
            /// Gets all outgoing connections (those that go "To" other nodes.)
            /// </summary>
            /// <param name="wantCircular">Whether to give circular connections as well, e.g. node to itself.</param>
            /// <returns>List of outgoing connections.</returns>
            public List<Connection> GetOutgoingConnections(bool wantCircular)
            {
                List<Connection> connections = new List<Connection>( _connections.Count );

                for ( int n = 0; n < _connections.Count; n++ )
                {
                    if ( _connections[n].From == this )
                    {
                        if ( wantCircular || _connections[n].To != this )
                        {
                            connections.Add( _connections[n] );
                        }
                    }
                }

                return connections;
            }

            /// <summary>
            /// Gets all incoming connections (those that come "From" other nodes.)
            /// </summary>
            /// <param name="wantCircular">Whether to give circular connections as well, e.g. node to itself.</param>
            /// <returns>List of incoming connections.</returns>
            public List<Connection> GetIncomingConnections(bool wantCircular)
            {
                List<Connection> connections = new List<Connection>( _connections.Count );

                for ( int n = 0; n < _connections.Count; n++ )
                {
                    if ( _connections[n].To == this )
                    {
                        if ( wantCircular || _connections[n].From != this )
                        {
                            connections.Add( _connections[n] );
                        }
                    }
                }

                return connections;
            }

            /// <summary>
            /// Gets all connections (those that come "To" and "From" other nodes.)
            /// </summary>
            /// <param name="wantCircular">Whether to include circular connections (from/to oneself).</param>
            public List<Connection> GetAllConnections(bool wantCircular)
            {
                List<Connection> outgoing = GetOutgoingConnections( wantCircular );
                List<Connection> incoming = GetIncomingConnections( wantCircular );
                List<Connection> all = new List<Connection>( outgoing.Count + incoming.Count );

                all.AddRange( outgoing );
                all.AddRange( incoming );

                return all;
            }

            /// <summary>
            /// Indexes the connections.
            /// </summary>
            /// <param name="index">Index of connections to return</param>
            /// <returns>Connection at the given index; throws an exception if index is beyond extremes.</returns>
            public Connection this[int index]
            {
                get
                {
                    if ( 0 <= index && index < _connections.Count )
                        return _connections[index];
                    throw new IndexOutOfRangeException( "Index out of range in Graph.Node indexer." );
                }
            }

            /// <summary>
            /// Connects this node "To" another by a non-weighted Connection.
            /// Note: Repeated calls are safe; they override existing connections or do nothing.
            /// Note: We always connect both ways (two-way connectivity), which is sensible in a graph.
            /// </summary>
            /// <param name="node">The Node to connect "To".</param>
            /// <returns>The Connection.</returns>
            public Connection ConnectTo(Node node)
            {
                return ConnectTo( node, 0 );
            }

            /// <summary>
            /// Connects this node "To" another by a weighted Connection.
            /// Note: Repeated calls are safe; they override existing connections or do nothing.
            /// Note: We always connect both ways (two-way connectivity), which is sensible in a graph.
            /// </summary>
            /// <param name="node">The Node to connect "To".</param>
            /// <param name="weight">The weight of the Connection.</param>
            /// <returns>The Connection.</returns>
            public Connection ConnectTo(Node node, double weight)
            {
                Connection conn = null;

                // add it to here to there
                if ( !HasConnectionTo( node ) )
                {
                    // For a self-link the first branch adds an entry, and then
                    // HasConnectionFrom(this) finds it, so the node ends up holding one entry
                    // updated twice rather than two entries.
                    conn = new Connection( this, node, weight );
                    _connections.Add( conn );
                }
                else // just update the connection
                {
                    conn = GetConnectionTo( node );
                    conn.From = this;
                    conn.To = node;
                    conn.Weight = weight;
                }

                // add it back there to here
                if ( !node.HasConnectionFrom( this ) )
                {
                    // The entry stored on the other node is its own Connection object, not the
                    // same instance, with the same ends and weight. Later changes to one copy's
                    // Weight are not seen by the other.
                    Connection backConn = new Connection( this, node, weight );
                    node.Connections.Add( backConn );
                }
                else // just update the connection
                {
                    // The other node already holds the matching entry, so it is overwritten with
                    // the new weight instead of being added twice.
                    Connection backConn = node.GetConnectionFrom( this );
                    backConn.From = this;
                    backConn.To = node;
                    backConn.Weight = weight;
                }

                return conn;
            }

            /// <summary>
            /// Connects this node "From" another by a non-weighted Connection.
            /// Note: Repeated calls are safe; they override existing connections or do nothing.
            /// Note: We always connect both ways (two-way connectivity), which is sensible in a graph.
            /// </summary>
            /// <param name="node">The Node to connect "From".</param>
            /// <returns>The Connection.</returns>
            public Connection ConnectFrom(Node node)
            {
                return ConnectFrom( node, 0 );
            }

            /// <summary>
            /// Connects this node "From" another by a weighted Connection.
            /// Note: Repeated calls are safe; they override existing connections or do nothing.
            /// Note: We always connect both ways (two-way connectivity), which is sensible in a graph.
            /// </summary>
            /// <param name="node">The Node to connect "From".</param>
            /// <param name="weight">The weight of the Connection.</param>
            /// <returns>The Connection.</returns>
            public Connection ConnectFrom(Node node, double weight)
            {
                Connection conn = null;

                // add it from there to here
                if ( !HasConnectionFrom( node ) )
                {
                    conn = new Connection( node, this, weight );
                    _connections.Add( conn );
                }
                else // just update the connection
                {
                    conn = GetConnectionFrom( node );
                    conn.From = node;
                    conn.To = this;
                    conn.Weight = weight;
                }

                // add it to there to here
                if ( !node.HasConnectionTo( this ) )
                {
                    // As in ConnectTo, both ends hold equal but separate Connection objects for
                    // the same directed link.
                    Connection backConn = new Connection( node, this, weight );
                    node.Connections.Add( backConn );
                }
                else // just update the connection
                {
                    Connection backConn = node.GetConnectionTo( this );
                    backConn.From = node;
                    backConn.To = this;
                    backConn.Weight = weight;
                }

                return conn;
            }

            /// <summary>
            /// Disconnects this node from another and back by removing directed edge between them.
            /// </summary>
            /// <param name="node">The Node from which to disconnect.</param>
            /// <returns>Number of connections removed.</returns>
            public int Disconnect(Node node)
            {
                return Disconnect( node, false );
            }

            /// <summary>
            /// Disconnects this node from another and possibly back.
            /// </summary>
            /// <param name="node">The Node from which to disconnect.</param>
            /// <param name="bidirectional">Whether to disconnect back in opposite direction.</param>
            /// <returns>Number of connections removed.</returns>
            public int Disconnect(Node node, bool bidirectional)
            {
                int num_conns = 0;

                // remove from here to there
                for ( int n = _connections.Count - 1; n >= 0; n-- )
                {
                    if ( ( _connections[n].From == this && _connections[n].To == node ) ||
                         ( bidirectional && _connections[n].From == node && _connections[n].To == this ) )
                    {
                        _connections.RemoveAt( n );
                        num_conns++;
                    }
                }

                // remove back to here from there
                for ( int m = node.Connections.Count - 1; m >= 0; m-- )
                {
                    if ( ( node.Connections[m].From == this && node.Connections[m].To == node ) ||
                         ( bidirectional && node.Connections[m].From == node && node.Connections[m].To == this ) )
                    {
                        node.Connections.RemoveAt( m );
                    }
                }

                return num_conns;
            }

            /// <summary>
            /// Completely disconnects this node from every other node.
            /// </summary>
            /// <returns>Number of connections removed.</returns>
            public int DisconnectAll()
            {
                int num_conns = 0;

                // remove from here to there
                for ( int n = _connections.Count - 1; n >= 0; n-- )
                {
                    if ( _connections[n].From == this )
                    {
                        // Disconnect removes from this same list, possibly more than one entry,
                        // while the loop index is still live. When one link is removed, the entry
                        // at n is gone and the next n-- points at the right element.
                        var del = Disconnect( _connections[n].To );
                        // A count of 2 means two entries left this list, so the index is moved
                        // down once more to stay in range.
                        if ( del == 2 ) // added to make C# collections work
                            n--;
                        num_conns += del;
                    }
                }

                // remove from there back to here (from here to there were already removed above)
                for ( int n = _connections.Count - 1; n >= 0; n-- )
                {
                    if ( _connections[n].To == this )
                    {
                        var del = _connections[n].From.Disconnect( this );
                        if ( del == 2 ) // added to make C# collections work
                            n--;
                        num_conns += del;
                    }
                }

                return num_conns;
            }

            /// <summary>
            /// Gets the string representation of this node.
            /// </summary>
            public override string ToString()
            {
                return string.Format( "ID: {0}; Data: {1}", ID, Data );
            }

            /// <summary>
            /// Sees if this node is equal to another.
            /// </summary>
            /// <param name="obj">The object to compare.</param>
            public override bool Equals(object obj)
            {
                if ( obj is Node )
                {
                    Node node = (Node)obj;
                    // Identity is by reference. Equal IDs do not make two nodes equal here,
                    // although Graph.AddNode still rejects duplicates by ID.
                    return base.Equals( node );
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Gets the hash code of this Node.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            private int _id;
            private object _data;
            private List<Connection> _connections;
        }

        /// <summary>
        /// NodeAffinityCallback specifies the affinity function used for graph partitioning.
        /// </summary>
        /// <param name="cnxn">The connection between two nodes.</param>
        public delegate bool NodeAffinityCallback(Connection cnxn);

        /// <summary>
        /// The graph holds node references only. Links live in each node's own list, so a node
        /// shared by two graphs carries its links into both.
        /// </summary>
        private List<Node> _nodes;
    }
}
